/*
 * Generic contract that imports either a single instance of a type or an array of them.
 */
namespace Infrastructure.Framework.Execution
{
    public interface ITypeImporter
    {
        T[] ImportMany<T>();

        T Import<T>();
    }
}
