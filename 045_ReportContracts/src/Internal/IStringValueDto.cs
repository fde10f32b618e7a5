using System.ComponentModel;
using Report.Contracts.Serialization;
using Newtonsoft.Json;

namespace Report.Contracts.Internal
{
    /// <summary>
    /// Every implementing type is serialized as a plain string through StringValueSerializer.
    /// </summary>
    [JsonConverter(typeof(StringValueSerializer))]
	[TypeConverter(typeof(StringValueTypeConverter))]
    public interface IStringValueDto
    {
		string Value { get; }
    }
}
