/*
 * Typed wrapper for label text that may be a literal string or a LANG constant. Implicit
 * conversions let it be used as a plain string.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Actual string or LANG constant to translate")]
    public sealed class LanguageStringDto : StringValueDtoBase<LanguageStringDto>
    {
        public LanguageStringDto(string value)
            :base(value)
        {}

        /// <summary>
        /// A null wrapper converts to null rather than throwing.
        /// </summary>
        public static implicit operator string(LanguageStringDto me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// A new instance is returned even when str is null.
        /// </summary>
        public static implicit operator LanguageStringDto(string str)
        {
            return new LanguageStringDto(str);
        }
    }
}
