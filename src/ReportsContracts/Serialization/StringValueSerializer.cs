using Reports.Contracts.Internal;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Reports.Contracts.Serialization
{
    /// <summary>
    /// This class is used to serialize [xxx]StringType classes
    /// These classes have a simple string value in the Json, eg. "value": "2"
    /// Rather than serialize them as objects with a value property, we want 
    /// them to be serialized as strings, and then have a way to convert the
    /// string values to, for example, enum values to make coding easier
    /// </summary>
    public class StringValueSerializer : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(IStringValueDto).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The token is read as a string first, so a JSON null returns null instead of an empty
            // wrapper.
            var value = serializer.Deserialize<string>(reader);
            if(value == null || !CanConvert(objectType))
            {
                return null;
            }
            // Each wrapper type needs a public constructor taking a single string, or creation
            // throws.
            return Activator.CreateInstance(objectType, new object[] { value }) as IStringValueDto;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var dataValue = value as IStringValueDto;
            // Writes only the wrapped value as a plain string; a null wrapper is written as JSON
            // null.
            serializer.Serialize(writer, dataValue?.Value);
        }
    }
}
