/*
 * Abstract base for resources, adding two text attributes kept in the attribute collection and a
 * read-only collection of assignment relationships. The collection is fetched from ObjectStore in
 * LoadValues after the base loader has run, and is resolved again through ObjectStore.Get when
 * read.
 */
using System;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcResource : IfcObject, IfcResourceSelect
    {
        private Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelAssignsToResource> invAggResourceOf;

        /// <summary>
        /// Identification of a resource
        /// </summary>
        public IfcIdentifier Identification
        {
            get { return (IfcIdentifier)(string)Attributes["Identification"]; }
            set { SetAttribute<string>("Identification", value); }
        }
        public IfcText LongDescription
        {
            // Read and written as a plain string, so the stored attribute must be a string or
            // null.
            get { return (IfcText)(string)Attributes["LongDescription"]; }
            set { SetAttribute<string>("LongDescription", value); }
        }
        public Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelAssignsToResource> ResourceOf
        {
            get
            {
                EnsureLoaded();
                if (invAggResourceOf == null) { return null; }
                return ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelAssignsToResource>>(invAggResourceOf);
            }
        }

        #region Load functions

        protected override void LoadValues(System.Data.DataRow row)
        {
            // The base loader runs first. This level reads only the ResourceOf column and leaves
            // the field unchanged when that column is absent or DBNull.
            base.LoadValues(row);
            System.Data.DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("ResourceOf"))
            {
                long? value = row.Field<long?>("ResourceOf");
                if (value.HasValue)
                    invAggResourceOf = ObjectStore.Get<Ifc.Base.Aggregate<Ifc.Base.IfcClasses.IfcRelAssignsToResource>>(value.Value);
            }
        }

        #endregion
    }
}
