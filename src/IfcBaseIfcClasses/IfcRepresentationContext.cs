/*
 * Abstract base for representation contexts, holding two label strings in the attribute collection
 * and one read-only collection of representations. The collection is fetched from ObjectStore
 * during LoadValues and handed back through ObjectStore.Get on each read, after EnsureLoaded.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcRepresentationContext : Instance
    {
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentation> invAggRepresentationsInContext;

        /// <summary>
        /// A human-readable identifier
        /// </summary>
        public IfcLabel ContextIdentifier
        {
            // Both labels are cast from the attribute as strings, so the stored value must be a
            // string or null.
            get { return (IfcLabel)(string)Attributes["ContextIdentifier"]; }
            set { SetAttribute<string>("ContextIdentifier", value); }
        }
        /// <summary>
        /// A human-readable label for the type of this context
        /// </summary>
        public IfcLabel ContextType
        {
            get { return (IfcLabel)(string)Attributes["ContextType"]; }
            set { SetAttribute<string>("ContextType", value); }
        }
        /// <summary>
        /// Collection of representations in this context
        /// </summary>
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentation> RepresentationsInContext
        {
            get
            {
                EnsureLoaded();
                if (invAggRepresentationsInContext == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentation>>(invAggRepresentationsInContext);
            }
        }

        #region Load functions

        protected override void LoadValues(global::System.Data.DataRow row)
        {
            System.Data.DataColumnCollection columns = row.Table.Columns;
            // A missing column or DBNull value leaves the field as it was, so on an instance with
            // no loaded value the getter returns null.
            if (columns.Contains("RepresentationsInContext"))
            {
                long? value = row.Field<long?>("RepresentationsInContext");
                if (value.HasValue)
                    invAggRepresentationsInContext = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRepresentation>>(value.Value);
            }
        }

        #endregion
    }
}
