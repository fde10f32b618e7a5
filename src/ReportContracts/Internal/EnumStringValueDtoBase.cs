/*
 * Keeps an enum member and its text form in step: the text is the stored Value, and every
 * assignment to Value also parses it into EnumValue. Members become kebab-case text, and text
 * becomes PascalCase before Enum.TryParse. The zero member maps to empty text and back, while text
 * naming no member maps to the numeric value -1.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Reports.Contracts.Serialization;
using Newtonsoft.Json;

namespace Reports.Contracts.Internal
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public abstract class EnumStringValueDtoBase<TEnum> : StringValueDtoBase<EnumStringValueDtoBase<TEnum>> 
        where TEnum : struct, Enum
    {
        /// <summary>
        /// Matches a capital letter only when a character precedes it, so the first letter never
        /// gets a hyphen.
        /// </summary>
        private const string MatchUppercaseLetters = "(?<=.)[A-Z]";
        private static readonly TEnum DefaultEnumValue = default;
        /// <summary>
        /// Marks text that matches no member; Value still keeps that raw text.
        /// </summary>
        private static readonly TEnum CustomEnumValue = (TEnum)Enum.ToObject(typeof(TEnum), -1);

        private string _value;

        protected EnumStringValueDtoBase(string value) : base(value) { }
        protected EnumStringValueDtoBase(TEnum enumValue) : base(EnumToValue(enumValue)) { }

        public override string Value
        {
            get => _value;
            protected set
            {
                // EnumValue is recomputed on each assignment, before the text is stored.
                EnumValue = ValueToEnum(value);
                _value = value;
            }
        }

        public TEnum EnumValue {get; private set;}

        protected static string EnumToValue(TEnum enumValue)
        {
            // The zero member gives empty text, so PaperSize.A4 becomes "" rather than "a4".
            if (Equals(enumValue, DefaultEnumValue))
            {
                return string.Empty;
            }

            return Serialize(enumValue);
        }

        protected static TEnum ValueToEnum(string enumName)
        {
            if (string.IsNullOrEmpty(enumName))
            {
                return DefaultEnumValue;
            }

            return Deserialize(enumName);
        }

        private static string Serialize(TEnum enumValue)
        {
            string ToKebabCase(string source) => Regex.Replace(source, MatchUppercaseLetters, letterFound => "-" + letterFound.Value).ToLowerInvariant();
            return ToKebabCase(Enum.GetName(typeof(TEnum), enumValue));
        }

        private static TEnum Deserialize(string enumName)
        {
            string FirstCharToUpper(string str) =>
                str.Length switch
                {
                    0 => str,
                    1 => str.ToUpperInvariant(),
                    _ => str.First().ToString().ToUpperInvariant() + str.Substring(1)
                };

            // For example, "two-columns_all small" splits into four parts and joins as
            // TwoColumnsAllSmall; empty parts from doubled separators stay empty.
            string ToPascalCase(string value) => string.Join(string.Empty, value.Split(' ', '-', '_').Select(FirstCharToUpper));

            if (string.IsNullOrEmpty(enumName))
            {
                return CustomEnumValue;
            }

            // This overload of Enum.TryParse is case-sensitive, and it also accepts numeric text
            // such as "2".
            if (Enum.TryParse(ToPascalCase(enumName), out TEnum enumValue))
            {
                return enumValue;
            }

            return CustomEnumValue;
        }
    }
}
