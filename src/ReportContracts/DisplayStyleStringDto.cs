/*
 * Typed wrapper for a style name string. It converts implicitly to and from plain strings, so
 * properties accept text directly.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Reference to xsl attribute-set")]
    public sealed class DisplayStyleStringDto : StringValueDtoBase<DisplayStyleStringDto>
    {
        public DisplayStyleStringDto(string value)
            :base(value)
        {}

        /// <summary>
        /// A null wrapper converts to null rather than throwing.
        /// </summary>
        public static implicit operator string(DisplayStyleStringDto me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// Always returns a new instance, even when str is null.
        /// </summary>
        public static implicit operator DisplayStyleStringDto(string str)
        {
            return new DisplayStyleStringDto(str);
        }
    }
}
