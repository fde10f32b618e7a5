/*
 * Placeholder that carries only an instance id. It always reports itself unloaded and has no
 * object store, since any store assigned is discarded. Both load methods throw
 * NotImplementedException.
 */
using System;
using System.Data;

namespace Ifc.Base
{
    public class Unknown : IInstance
    {
        public Unknown(long instanceId)
        {
            InstanceId = instanceId;
        }

        public bool IsLoaded => false;
        public bool AreAttributesLoaded => false;
        public long InstanceId { get; set; }
        public IIfcObjectStore ObjectStore { get => null; set => _ = value; }

        public void Load(DataRow row)
        {
            throw new NotImplementedException();
        }

        public void LoadAttributesOnly(DataRow row)
        {
            throw new NotImplementedException();
        }
    }
}
