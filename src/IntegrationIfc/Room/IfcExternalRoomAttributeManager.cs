using System;
using System.Collections.Generic;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;

namespace Integration.Ifc.Room
{
    /// <summary>
    /// The attributes of the model's spaces that room mappings take (see <see cref="IfcRoom"/>).
    /// </summary>
    public class IfcExternalRoomAttributeManager : IfcExternalAttributeManager, IExternalRoomAttributeManager
    {
        public IfcExternalRoomAttributeManager(IIfcDataSource dataSource, Func<IIfcObjectStore> getStore)
            : base(dataSource, getStore)
        {
        }

        protected override Type EntityClass => typeof(IfcSpace);

        protected override IEnumerable<IfcObjectDefinition> ReadObjects(IIfcObjectStore store) => store.GetAllWithSubtypes<IfcSpace>();
    }
}
