/*
 * Declares an instance bound to an id and a store, loaded from a DataRow either fully or
 * attributes only.
 */
namespace Ifc.Base
{
    using System.Data;

    public interface IInstance
    {
        bool IsLoaded { get; }
        bool AreAttributesLoaded { get; }
        long InstanceId { get; set; }
        IIfcObjectStore ObjectStore { get; set; }

        void Load(DataRow row);

        void LoadAttributesOnly(DataRow row);
    }
}
