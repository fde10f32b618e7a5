namespace Infrastructure
{
    using System.Collections.Generic;
    using System.Linq;
    using Languages;

    /// <summary>Converts a FieldDataType to and from its code in the *_field tables.</summary>
    public static class FieldDataTypeHelper
    {
        private static readonly Dictionary<FieldDataType, string> Codes = new Dictionary<FieldDataType, string>
        {
            { FieldDataType.Text, "C" },
            { FieldDataType.Boolean, "l" },
            { FieldDataType.Float, "N" },
            { FieldDataType.Integer, "R" },
            { FieldDataType.DateTime, "P" },
            { FieldDataType.Memo, "D" },
            { FieldDataType.Crypt, "X" },
            { FieldDataType.Decimal, "d" },
            { FieldDataType.Button, "B" },
            { FieldDataType.Guide, "G" },
            { FieldDataType.PropVal, "V" },
        };

        /// <summary>The code stored for the type; empty for Unknown.</summary>
        public static string GetFieldDatabaseValue(FieldDataType type)
        {
            return Codes.TryGetValue(type, out var code) ? code : string.Empty;
        }

        /// <summary>The type of a stored code (compared exactly, "d" and "D" differ); Unknown for any other text.</summary>
        public static FieldDataType GetFieldDataType(string code)
        {
            var trimmed = code?.Trim();
            return Codes.FirstOrDefault(c => c.Value == trimmed).Key;
        }

        /// <summary>
        /// The text put after an unlabeled field so the fields of one element can be told apart,
        /// e.g. "(Yes/No)"; empty for types without one.
        /// </summary>
        public static string GetFieldDataTypeLabelToAppend(FieldDataType type)
        {
            string constant;
            switch (type)
            {
                case FieldDataType.Integer:
                    constant = "LANG_FIELDTYPES_R";
                    break;
                case FieldDataType.DateTime:
                    constant = "LANG_DATETIME";
                    break;
                case FieldDataType.Boolean:
                    constant = "LANG_YESNO";
                    break;
                case FieldDataType.Float:
                    constant = "LANG_FIELDTYPES_N";
                    break;
                case FieldDataType.Text:
                case FieldDataType.Crypt:
                    constant = "LANG_FIELDTYPES_C";
                    break;
                default:
                    return string.Empty;
            }

            return "(" + Language.GetLang(constant) + ")";
        }
    }
}
