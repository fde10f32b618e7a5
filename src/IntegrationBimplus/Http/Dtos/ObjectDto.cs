/*
 * A Bimplus object as read from JSON: the Type and Attributes of the update shape, plus id, layer
 * and an element type read from 'elementtyp'.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    [JsonObject]
    public class ObjectDto : ObjectUpdateDto {
        public Guid Id { get; set; }

        [JsonProperty("elementtyp")]
        public Guid ElementType { get; set; }

        public Guid LayerId { get; set; }

        public Dictionary<String, String> LocalizedAttributeGroups { get; set; }
    }
}
