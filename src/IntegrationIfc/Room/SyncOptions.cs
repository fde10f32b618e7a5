/*
 * Settable room sync flags; each flag defaults to false until set.
 */
namespace Integration.Ifc.Room
{
    public class SyncOptions : ISyncOptions
    {
        public bool UpdateGaltenixFromIfc { get; set; }
        public bool CobieCompliance { get; set; }
        public bool UpdateFunctionProgram { get; set; }
    }
}
