/*
 * Holds an object's attributes as named sets, each mapping attribute names to raw values, with
 * ordinal, case-sensitive keys at the outer level. The converter builds this type when the JSON
 * holds an object or null, and the extensions read or add sets.
 */
namespace Integration.Bimplus.Http.Dtos {
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// [ { "Pset_BuildingElementProxyProductSpecificationData", { "Reference", "..." } } ]
    /// </summary>
    [JsonDictionary]
    public class AttributesDto : Dictionary<String, Dictionary<String, Object>> {
        public AttributesDto()
            : base(StringComparer.Ordinal) {
        }
    }

    internal class AttributesDtoConverter : CustomCreationConverter<AttributesDto> {
        public override AttributesDto Create(Type objectType) {
            return new AttributesDto();
        }

        public override Boolean CanConvert(Type objectType) {
            // Also claims plain object targets, in addition to AttributesDto itself.
            return objectType == typeof(Object) || base.CanConvert(objectType);
        }

        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer) {
            if ((reader.TokenType == JsonToken.StartObject) || reader.TokenType == JsonToken.Null) {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }

            // Any other token, such as an array, is read without a target type, so the result is
            // not an AttributesDto.
            return serializer.Deserialize(reader);
        }
    }

    public static class AttributesDtoExtensions {
        public static Boolean HasAttributeSet(this AttributesDto me, String setName) {
            return me.ContainsKey(setName);
        }

        public static Dictionary<String, Object> GetOrCreateAttributeSet(this AttributesDto me, String setName) {
            if (!me.TryGetValue(setName, out Dictionary<String, Object> attributeSet)) {
                // The new set is added before it is returned, so values written to it are kept in
                // the parent.
                attributeSet = new Dictionary<String, Object>(StringComparer.Ordinal);
                me.Add(setName, attributeSet);
            }

            return attributeSet;
        }
    }
}
