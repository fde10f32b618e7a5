/*
 * Strongly typed wrapper for a data reference string. Implicit conversions let it be assigned from
 * a plain string and read back as one.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Reference to data. Typically public_id")]
    public sealed class DataStringDto : StringValueDtoBase<DataStringDto>
    {
        public DataStringDto(string value)
            :base(value)
        {}

        /// <summary>
        /// A null wrapper yields null, so unset properties convert without extra checks.
        /// </summary>
        public static implicit operator string(DataStringDto me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// A new wrapper is created even for a null string.
        /// </summary>
        public static implicit operator DataStringDto(string str)
        {
            return new DataStringDto(str);
        }
    }
}
