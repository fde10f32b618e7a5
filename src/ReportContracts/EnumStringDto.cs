/*
 * Concrete enum-backed string DTO for any enum type; the base class converts between member and
 * text. Implicit conversions let a property take either an enum member or raw text. For example,
 * Border = HFBorder.Top stores "top", and "top" parses back to HFBorder.Top.
 */
using System;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObject()]
    public class EnumStringDto<TEnum> : EnumStringValueDtoBase<TEnum>, IEnumStringDto
        where TEnum : struct, Enum
    {
        public EnumStringDto(string value) : base(value) {}
        public EnumStringDto(TEnum enumValue) : base(enumValue) {}
        
        /// <summary>
        /// A null wrapper converts to null.
        /// </summary>
        public static implicit operator string(EnumStringDto<TEnum> me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// Text comes from the base class's kebab-case rule, so a zero member becomes empty text.
        /// </summary>
        public static implicit operator EnumStringDto<TEnum>(TEnum enumValue)
        {
            return new EnumStringDto<TEnum>(enumValue);
        }

        public static implicit operator EnumStringDto<TEnum>(string value)
        {
            return new EnumStringDto<TEnum>(value);
        }
    }
}
