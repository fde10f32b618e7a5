/*
 * Lists three execution modes: ToTable, ToReader and NoneQuery.
 */
namespace Torvoza.Galtenix.Library
{
    public enum ExecuteMethod
    {
        ToTable,
        ToReader,
        NoneQuery
    }
}
