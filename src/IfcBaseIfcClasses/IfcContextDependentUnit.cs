/*
 * Represents a named unit whose Name lives in the shared Attributes table and which exposes a
 * read-only inverse link to external reference relationships. LoadValues fills that link from a
 * data row after the base class loads its own columns, and the getter resolves it through
 * ObjectStore on each read.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcContextDependentUnit : IfcNamedUnit, IfcResourceObjectSelect, ISelectClass, IInstance
    {
        #region Fields
        private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReference;
        #endregion

        #region Properties
        
        public IfcLabel Name { get { return (IfcLabel)(string)Attributes["Name"]; } 
            set { SetAttribute("Name", (string)value); } }
        public Aggregate<IfcExternalReferenceRelationship> HasExternalReference
        {
            get
            {
                // The inverse field has no setter and is set only in LoadValues, so EnsureLoaded
                // runs before the field is checked. A row without an id makes the getter return
                // null rather than an empty aggregate.
                EnsureLoaded();
                return invAggHasExternalReference == null ? (Aggregate<IfcExternalReferenceRelationship>)null : ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReference); 
            }
        }
        #endregion

        #region Methods
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value;
            value = null;
            if (columns.Contains("HasExternalReference"))
            { value = row.Field<long?>("HasExternalReference"); } 
            if (value.HasValue) invAggHasExternalReference = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(value.Value, false, (DataRow)null);
        }
        #endregion
    }
}
