/*
 * Typed wrapper for a height string. Implicit conversions let properties such as margins and font
 * sizes be set from, and read as, plain strings.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Describes height, as absolute, relative etc. TODO: details")]
    public sealed class HeightStringDto : StringValueDtoBase<HeightStringDto>
    {
        public HeightStringDto(string value)
            :base(value)
        {}

        /// <summary>
        /// A null wrapper converts to null, not an exception.
        /// </summary>
        public static implicit operator string(HeightStringDto me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// Always allocates a new wrapper, even for a null string.
        /// </summary>
        public static implicit operator HeightStringDto(string str)
        {
            return new HeightStringDto(str);
        }
    }
}
