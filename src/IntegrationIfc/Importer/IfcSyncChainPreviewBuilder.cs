/*
 * Declares a public importer class that has no members and does nothing.
 */
namespace Integration.Ifc.Importer
{
    public class IfcSyncChainPreviewBuilder
    {
    }
}
