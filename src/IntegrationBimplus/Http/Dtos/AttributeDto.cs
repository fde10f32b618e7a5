/*
 * Describes one attribute definition as read from Bimplus JSON, using camel-case names except
 * where JsonProperty sets the name. Decimals reads the 'decimal' field, and UnitId reads the
 * all-lowercase 'unitid', which stays null when missing.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AttributeDto {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        [JsonProperty("decimal")]
        public Int32 Decimals { get; set; }

        public bool Visible { get; set; }

        public bool Changeable { get; set; }

        public string ControlType { get; set; }

        public string Unit { get; set; }

        [JsonProperty("unitid")]
        public Guid? UnitId { get; set; }
    }
}
