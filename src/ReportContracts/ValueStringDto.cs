/*
 * Typed wrapper for a lookup or placeholder string. Implicit conversions let it be assigned from,
 * and read as, an ordinary string, and it serializes as bare text.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Lookup value. TBD eg. $key lookup in Dictionary. e.g $galtenixUser runtime evaluete. e.g. $page, $date, $datetime. Interpolated? eg. :'LANG_PAGE: $page'")]
    public sealed class ValueStringDto : StringValueDtoBase<ValueStringDto>
    {
        public ValueStringDto(string value)
            :base(value)
        {}

        /// <summary>
        /// A null wrapper converts to null instead of throwing.
        /// </summary>
        public static implicit operator string(ValueStringDto me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// Always produces a new wrapper, even for a null string.
        /// </summary>
        public static implicit operator ValueStringDto(string str)
        {
            return new ValueStringDto(str);
        }
    }
}
