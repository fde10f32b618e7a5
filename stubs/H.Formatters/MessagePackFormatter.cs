// Stands in for H.Formatters.MessagePackFormatter (H.Formatters.MessagePack): pipe messages as
// MessagePack, through the MessagePack package; types need no attributes (contractless).
using MessagePack;
using MessagePack.Resolvers;

namespace H.Formatters
{
    public class MessagePackFormatter : IFormatter
    {
        private static readonly MessagePackSerializerOptions Options = ContractlessStandardResolver.Options;

        public byte[] Serialize(object obj)
        {
            return obj == null ? null : MessagePackSerializer.Serialize(obj.GetType(), obj, Options);
        }

        public T Deserialize<T>(byte[] bytes)
        {
            return bytes == null || bytes.Length == 0 ? default : MessagePackSerializer.Deserialize<T>(bytes, Options);
        }
    }
}
