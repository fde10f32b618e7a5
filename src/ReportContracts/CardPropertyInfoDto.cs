/*
 * Pairs a dynamic label with the PropertyDto to display. Data, when set, gives the EntityDataDto
 * source for the rows behind the value.
 */
using System.ComponentModel;
using Reports.Contracts.Internal;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    [Description("Value to display in card. Can either be a single value or if Data provided a collection of values.")]
    public class CardPropertyInfoDto
    {
        public DynamicLabelDto Label { get; set; }

        public PropertyDto Value { get; set; }

        public EntityDataDto Data { get; set; }
    }
}
