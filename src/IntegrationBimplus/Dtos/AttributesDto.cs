/*
 * Holds an object's attributes as named groups of name-value dictionaries, keyed by group name
 * with case-sensitive comparison. Shortcut properties give three of the groups. The converter lets
 * Json.NET create this type for JSON objects and null, and deserializes any other token without a
 * target type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Integration.Bimplus.Dtos
{
    [JsonDictionary]
    public class AttributesDto : Dictionary<string, Dictionary<string, object>>
    {
        public AttributesDto() : base(StringComparer.Ordinal)
        {
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException when the JSON held no "element" group; the other
        /// two shortcuts behave the same way for their groups.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, object> Element => this["element"];

        [JsonIgnore]
        public Dictionary<string, object> Others => this["others"];

        [JsonIgnore]
        public Dictionary<string, object> SpaceBaseQuantities => this["spacebasequantities"];
    }

    internal class AttributesDtoConverter : CustomCreationConverter<AttributesDto>
    {
        public override AttributesDto Create(Type objectType)
        {
            return new AttributesDto();
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(object) || base.CanConvert(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType,
            object existingValue, JsonSerializer serializer)
        {
            // Null and JSON objects go through the creation converter, which builds an
            // AttributesDto via Create and populates it. Arrays and primitive values are
            // deserialized by the serializer as untyped values instead.
            if(reader.TokenType == JsonToken.Null || reader.TokenType == JsonToken.StartObject)
            {
                var result = base.ReadJson(reader, objectType, existingValue, serializer);
                return result;
            }

            var res2 = serializer.Deserialize(reader);
            return res2;
        }
    }
}
