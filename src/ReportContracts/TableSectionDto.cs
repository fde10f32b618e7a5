/*
 * Table content: plain header text, grouping rules and ordered columns. It has separate formatting
 * blocks for the table, its column header row and its aggregate row.
 */
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Content based on tables")]
    public class TableSectionDto
    {
        public string TableHeader { get; set; }

        public TableGroupDto[] Groups { get; set; }

        public TableColumnDto[] Columns { get; set; }

        public BlockFormattingDto Formatting { get; set; }

        public BlockFormattingDto ColumnHeadersFormatting { get; set; }

        public BlockFormattingDto AggregateRowFormatting { get; set; }
    }
}
