/*
 * Read-only flags that control how rooms are synchronized.
 */
namespace Integration.Ifc.Room
{
    public interface ISyncOptions
    {
        bool UpdateGaltenixFromIfc { get; }
        bool CobieCompliance { get; }
        bool UpdateFunctionProgram { get; }
    }
}
