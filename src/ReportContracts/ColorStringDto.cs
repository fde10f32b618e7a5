/*
 * Strongly typed wrapper for a color string, such as "#FF0000". Implicit conversions in both
 * directions let DTO properties be assigned, and read back, as plain strings.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Describes color. Valid formats are: 'rgb(r,g,b)' or hex: '#RRGGBB'")]
    public sealed class ColorStringDto : StringValueDtoBase<ColorStringDto>
    {
        public ColorStringDto(string value)
            :base(value)
        {}

        /// <summary>
        /// A null wrapper converts to null instead of throwing.
        /// </summary>
        public static implicit operator string(ColorStringDto me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// Always allocates a new wrapper, even when str is null.
        /// </summary>
        public static implicit operator ColorStringDto(string str)
        {
            return new ColorStringDto(str);
        }
    }
}
