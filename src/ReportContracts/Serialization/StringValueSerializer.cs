/*
 * Newtonsoft converter that writes string-value DTOs as bare JSON strings. It reads a JSON string
 * back by calling the target type's constructor with it.
 */
using System;
using Reports.Contracts.Internal;
using Newtonsoft.Json;

namespace Reports.Contracts.Serialization
{
	public class StringValueSerializer : JsonConverter
	{
        public override bool CanConvert(Type objectType)
        {
            return typeof(IStringValueDto).IsAssignableFrom(objectType);
        }

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var readString = serializer.Deserialize<String>(reader);
			// A JSON null yields a null property, not a wrapper around null.
			if (readString == null)
            {
				return null;
            }

			if (!CanConvert(objectType))
            {
				return null;
            }

			// Needs a public constructor taking one string, which each string DTO here declares.
			return Activator.CreateInstance(objectType, readString) as IStringValueDto;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var obj = value as IStringValueDto;
			serializer.Serialize(writer, obj?.Value);
		}
    }
}
