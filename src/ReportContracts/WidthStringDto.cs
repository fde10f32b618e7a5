/*
 * Typed wrapper for a width string used by columns and containers. It converts implicitly to and
 * from plain strings.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Describes width, as absolute, relative etc. TODO: details")]
    public sealed class WidthStringDto : StringValueDtoBase<WidthStringDto>
    {
        public WidthStringDto(string value)
            :base(value)
        {}

        /// <summary>
        /// A null wrapper converts to null rather than throwing.
        /// </summary>
        public static implicit operator string(WidthStringDto me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// Always creates a new wrapper, even when str is null.
        /// </summary>
        public static implicit operator WidthStringDto(string str)
        {
            return new WidthStringDto(str);
        }
    }
}
