using System;
using System.Globalization;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    /// <summary>Digits and decimals of a numeric DynGui field.</summary>
    public class NumericElementDefaultValues
    {
        public NumericElementDefaultValues(int numberOfDigits, int decimals)
        {
            NumberOfDigits = numberOfDigits;
            Decimals = decimals;
        }

        public int NumberOfDigits { get; }

        public int Decimals { get; }
    }

    /// <summary>
    /// The numeric picture of a field (its GUI text): "digits,decimals" or "digits", with or without
    /// braces, e.g. "{10,3}". Digits alone give 2 decimals; no picture gives 7 digits and 2 decimals.
    /// </summary>
    public static class NumericElementDefaultRules
    {
        public const int DefaultDigits = 7;
        public const int DefaultDecimals = 2;

        public static NumericElementDefaultValues GetDefaults(IFieldDefinition fieldDefinition)
        {
            var picture = fieldDefinition.GuiText;
            if (string.IsNullOrWhiteSpace(picture) || !TryParse(picture, out var digits, out var decimals))
                return new NumericElementDefaultValues(DefaultDigits, DefaultDecimals);
            return new NumericElementDefaultValues(digits, decimals);
        }

        /// <summary>An empty picture is valid (the defaults apply); else it has to parse.</summary>
        public static bool IsNumericPictureValid(string picture)
        {
            return string.IsNullOrWhiteSpace(picture) || TryParse(picture, out _, out _);
        }

        private static bool TryParse(string picture, out int digits, out int decimals)
        {
            decimals = DefaultDecimals;
            var size = picture.Trim().Trim('{', '}');
            var parts = size.Split(',');
            if (parts.Length > 2 || !int.TryParse(parts[0].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out digits))
            {
                digits = 0;
                return false;
            }
            if (parts.Length == 2 && !int.TryParse(parts[1].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out decimals))
                return false;
            return true;
        }
    }
}
