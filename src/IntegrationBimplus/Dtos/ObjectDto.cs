using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Integration.Bimplus.Dtos
{
    /// <summary>
    /// No naming strategy, so property names are matched as declared except the renamed element
    /// type field.
    /// </summary>
    [JsonObject]
    public class ObjectDto
    {
        /// <summary>
        /// The object id.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Object element type id.
        /// </summary>
        [JsonProperty("elementtyp")]
        public Guid ElementType { get; set; }
        /// <summary>
        /// IFC or SCIA entity type.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Defines, where the element is saved. Elements stored on the server, marker by a temp layer id. This layer is removed, when merging with the rest of the DB.
        /// </summary>
        public Guid LayerId { get; set; }
        /// <summary>
        /// The custom converter lets attribute groups use the ordinal dictionary type.
        /// </summary>
        [JsonConverter(typeof(AttributesDtoConverter))]
        public AttributesDto Attributes { get; set; }
        /// <summary>
        /// Optional based on options.
        /// </summary>
        public Dictionary<string, string> LocalizedAttributeGroups { get; set; }
    }
}
