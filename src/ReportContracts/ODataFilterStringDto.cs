/*
 * Typed wrapper around an OData filter expression. Implicit conversions let EntityDataDto.Filter
 * be assigned a plain filter string.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
	[Newtonsoft.Json.JsonObjectAttribute]
	[Description("Strongly typed string for OData filter")]
	public sealed class ODataFilterStringDto : StringValueDtoBase<ODataFilterStringDto>
    {
		public ODataFilterStringDto(string value)
			: base(value) { }

        /// <summary>
        /// A null wrapper gives null, so an absent filter reads as a null string.
        /// </summary>
        public static implicit operator string(ODataFilterStringDto me)
        {
            if (me == null)
            {
                return null;
            }

            return me.Value;
        }

        /// <summary>
        /// Always creates a wrapper, even for a null string.
        /// </summary>
        public static implicit operator ODataFilterStringDto(string str)
        {
            return new ODataFilterStringDto(str);
        }
    }
}
