using System;
using System.Collections.Generic;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;

namespace Integration.Ifc.Systems
{
    /// <summary>
    /// The attributes of the model's systems that system mappings take.
    /// </summary>
    public class IfcExternalSystemAttributeManager : IfcExternalAttributeManager, IExternalSystemAttributeManager
    {
        public IfcExternalSystemAttributeManager(IIfcDataSource dataSource, Func<IIfcObjectStore> getStore)
            : base(dataSource, getStore)
        {
        }

        protected override Type EntityClass => typeof(global::Ifc.Base.IfcClasses.IfcSystem);

        protected override IEnumerable<IfcObjectDefinition> ReadObjects(IIfcObjectStore store) => store.GetAllWithSubtypes<global::Ifc.Base.IfcClasses.IfcSystem>();
    }
}
