/*
 * Maps an attribute group from Bimplus JSON using camel-case names, with its audit data, its free
 * attributes and the element types it applies to. ProjectAttributeTemplateId is read from
 * 'projectAttributeTemplate'. The two lists stay null when the JSON lacks them, since nothing
 * initializes them.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class AttributeGroupDto {
        public bool Changeable { get; set; }

        public Guid Id { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public int OrderNumber { get; set; }

        public bool Visible { get; set; }

        [JsonProperty("projectAttributeTemplate")]
        public Guid ProjectAttributeTemplateId { get; set; }

        public DateTime Changed { get; set; }

        public DateTime Created { get; set; }

        public UserDto ChangedBy { get; set; }

        public UserDto CreatedBy { get; set; }

        public List<AttributeDto> FreeAttributes { get; set; }

        public List<ElementTypeDto> ElementTypes { get; set; }
    }
}
