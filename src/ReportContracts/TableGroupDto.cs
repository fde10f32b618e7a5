/*
 * Table grouping rule: the property that groups the rows, a property for the group header suffix,
 * and plain text for an empty grouping header.
 */
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("One group in a table-section")]
    public class TableGroupDto
    {
        public DataStringDto GroupByPropertyId { get; set; }

        public DataStringDto HeaderSuffixPropertyId { get; set; }

        public string EmptyGroupingHeader { get; set; }
    }
}
