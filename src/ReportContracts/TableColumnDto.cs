/*
 * One table column: header and optional group header labels, the value property, a width and an
 * aggregate.
 */
using System;
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("One column in a table-section")]
    public class TableColumnDto
    {
        public LabelDto Header { get; set; }

        public LabelDto HeaderGroup { get; set; }

        public PropertyDto Value { get; set; }

        [Obsolete("When generic composite implemented, property should be replaced with it")]
        public DataStringDto ValueSuffixPropertyId { get; set; }

        public WidthStringDto Width { get; set; }

        public TableColumnAggregate Aggregate { get; set; }
    }

    /// <summary>
    /// Per-column aggregate row settings: the aggregate kind, an inline label and formatting.
    /// AggregateType.None is stored as empty text.
    /// </summary>
    public class TableColumnAggregate
    {
        public EnumStringDto<AggregateType> Type { get; set; }

        public InlineLabelDto Label { get; set; }

        public BlockFormattingDto Formatting { get; set; }
    }
}
