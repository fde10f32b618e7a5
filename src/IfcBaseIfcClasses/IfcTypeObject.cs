/*
 * Holds the attributes shared by type objects: an ApplicableOccurrence identifier, a
 * HasPropertySets aggregate that can be read and written, and a read-only Types aggregate. Both
 * aggregates are resolved from ids in the loaded row after the base class has loaded its own
 * attributes. Only HasPropertySets also has a setter, which writes through ObjectStore.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public class IfcTypeObject : IfcObjectDefinition
    {
        
        #region Attributes

        private Aggregate<IfcPropertySetDefinition> aggHasPropertySets;
        private Aggregate<IfcRelDefinesByType> invAggTypes;

        public IfcIdentifier ApplicableOccurrence { get { return (IfcIdentifier)(string)Attributes["ApplicableOccurrence"]; } set { SetAttribute("ApplicableOccurrence", (string)value); } }

        public Aggregate<IfcPropertySetDefinition> HasPropertySets{ get { EnsureLoaded(); if (aggHasPropertySets == null) return null; else return ObjectStore.Get<Aggregate<IfcPropertySetDefinition>>(aggHasPropertySets); } set { ObjectStore.SetAggregateAttribute(this, "HasPropertySets", value); aggHasPropertySets = value; } }
        
        /// <summary>
        /// There is no setter, so this aggregate is filled only by LoadValues from the Types column
        /// and reads null otherwise.
        /// </summary>
        public Aggregate<IfcRelDefinesByType> Types { get { EnsureLoaded(); if (invAggTypes == null) return null; return ObjectStore.Get<Aggregate<IfcRelDefinesByType>>(invAggTypes); } }

        #endregion


        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            #region Attributes

            long? HasPropertySets = null;
            if (cols.Contains("HasPropertySets")) HasPropertySets = row.Field<long?>("HasPropertySets");
            if (HasPropertySets.HasValue) aggHasPropertySets = ObjectStore.Get<Aggregate<IfcPropertySetDefinition>>(HasPropertySets.Value);
            
            // A null or absent Types column leaves the field as it was.
            long? Types = null;
            if (cols.Contains("Types")) Types = row.Field<long?>("Types");
            if (Types.HasValue) invAggTypes = ObjectStore.Get<Aggregate<IfcRelDefinesByType>>(Types.Value);
            #endregion

        }
    }

}
