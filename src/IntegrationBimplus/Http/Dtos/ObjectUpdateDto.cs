/*
 * Type and attribute sets of an object, also used for writes. Attributes starts empty rather than
 * null and is read through AttributesDtoConverter.
 */
namespace Integration.Bimplus.Http.Dtos {
    using Newtonsoft.Json;

    [JsonObject]
    public class ObjectUpdateDto {
        public ObjectUpdateDto() {
            this.Attributes = new AttributesDto();
        }

        public string Type { get; set; }

        [JsonConverter(typeof(AttributesDtoConverter))]
        public AttributesDto Attributes { get; set; }
    }
}
