/*
 * Read-only string view; its attributes tie implementers to StringValueSerializer for JSON and to
 * StringValueTypeConverter for type conversion.
 */
using System.ComponentModel;
using Reports.Contracts.Serialization;
using Newtonsoft.Json;

namespace Reports.Contracts.Internal
{
    [JsonConverter(typeof(StringValueSerializer))]
	[TypeConverter(typeof(StringValueTypeConverter))]
    public interface IStringValueDto
    {
		string Value { get; }
    }
}
