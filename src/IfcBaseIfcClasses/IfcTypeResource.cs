/*
 * Abstract type object that can serve as an IfcResourceSelect, adding three text attributes and a
 * read-only ResourceOf aggregate. The text attributes go straight to the attribute store as
 * strings. ResourceOf is resolved from its row id during LoadValues.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcTypeResource : IfcTypeObject, IfcResourceSelect
    {
        
        #region Attributes

        private Aggregate<IfcRelAssignsToResource> invAggResourceOf;

        public IfcIdentifier Identification { get { return (IfcIdentifier)(string)Attributes["Identification"]; } set { SetAttribute("Identification", (string)value); } }

        public IfcText LongDescription { get { return (IfcText)(string)Attributes["LongDescription"]; } set { SetAttribute("LongDescription", (string)value); } }

        public IfcLabel ResourceType { get { return (IfcLabel)(string)Attributes["ResourceType"]; } set { SetAttribute("ResourceType", (string)value); } }
        
        /// <summary>
        /// Read-only: only LoadValues sets the backing field, so this stays null unless a loaded
        /// row held a ResourceOf id.
        /// </summary>
        public Aggregate<IfcRelAssignsToResource> ResourceOf { get { EnsureLoaded(); if (invAggResourceOf == null) return null; return ObjectStore.Get<Aggregate<IfcRelAssignsToResource>>(invAggResourceOf); } }

        #endregion


        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            #region Attributes

            long? ResourceOf = null;
            if (cols.Contains("ResourceOf")) ResourceOf = row.Field<long?>("ResourceOf");
            if (ResourceOf.HasValue) invAggResourceOf = ObjectStore.Get<Aggregate<IfcRelAssignsToResource>>(ResourceOf.Value);
            #endregion

        }
    }

}
