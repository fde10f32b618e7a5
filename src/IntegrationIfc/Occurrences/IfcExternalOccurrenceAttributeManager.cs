using System;
using System.Collections.Generic;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;

namespace Integration.Ifc.Occurrences
{
    /// <summary>
    /// The attributes of the model's elements that occurrence mappings take, and those of the
    /// elements' types (see <see cref="IfcInstance"/>).
    /// </summary>
    public class IfcExternalOccurrenceAttributeManager : IfcExternalAttributeManager, IExternalOccurrenceAttributeManager
    {
        public IfcExternalOccurrenceAttributeManager(IIfcDataSource dataSource, Func<IIfcObjectStore> getStore)
            : base(dataSource, getStore)
        {
        }

        protected override Type EntityClass => typeof(IfcElement);

        protected override IEnumerable<IfcObjectDefinition> ReadObjects(IIfcObjectStore store) => store.GetAllWithSubtypes<IfcElement>();

        protected override bool ReadsTypes => true;
    }
}
