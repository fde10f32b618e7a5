/*
 * Data source reference. Resource and OrderBy are plain strings, while Filter converts implicitly
 * from a string.
 */
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Data source. Will take parent section into consideration, if applicable")]
    public class EntityDataDto
    {
        public string Resource { get; set; }

        public string OrderBy { get; set; }

        public ODataFilterStringDto Filter { get; set; }
    }
}
