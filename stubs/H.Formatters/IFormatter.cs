// Stands in for H.Formatters.IFormatter (H.Formatters, which no registry serves here): turns a
// pipe message into bytes and back.
namespace H.Formatters
{
    public interface IFormatter
    {
        byte[] Serialize(object obj);

        T Deserialize<T>(byte[] bytes);
    }
}
