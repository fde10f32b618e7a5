/*
 * Abstract context definition with three plain labels read and written directly in Attributes, two
 * optional store-backed attributes for representation contexts and the unit assignment, and two
 * read-only inverse aggregates. Store-backed and inverse values are cached in fields that
 * LoadValues fills by fetching each id from ObjectStore after the base class has loaded its own
 * columns; getters call EnsureLoaded and then resolve the cached object through ObjectStore.Get.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public abstract class IfcContext : IfcObjectDefinition
    {
		#region Attributes
        #region L+3

        /// <summary>
        /// These labels bypass EnsureLoaded and the cached fields entirely.
        /// </summary>
        public IfcLabel ObjectType { get { return (IfcLabel)(string)Attributes["ObjectType"]; } set { this.SetAttribute("ObjectType", (string)value); } }
        #endregion	
        #region L+3

        public IfcLabel LongName { get { return (IfcLabel)(string)Attributes["LongName"]; } set { this.SetAttribute("LongName", (string)value); } }
        #endregion	
        #region L+3

        public IfcLabel Phase { get { return (IfcLabel)(string)Attributes["Phase"]; } set { this.SetAttribute("Phase", (string)value); } }
        #endregion	
        #region Optional

        private Aggregate<IfcRepresentationContext> aggRepresentationContexts;
        /// <summary>
        /// Setting writes through SetAggregateAttribute first, so a failed write leaves the cached
        /// aggregate as it was.
        /// </summary>
        public Aggregate<IfcRepresentationContext> RepresentationContexts { get { EnsureLoaded(); return aggRepresentationContexts == null ? null : ObjectStore.Get<Aggregate<IfcRepresentationContext>>(aggRepresentationContexts); } set { ObjectStore.SetAggregateAttribute(this, "RepresentationContexts", value); aggRepresentationContexts = value; } }		
        #endregion	
        #region Optional

        private IfcUnitAssignment refUnitsInContext;
        public IfcUnitAssignment UnitsInContext { 
            get 
            { 
                EnsureLoaded(); 
                return refUnitsInContext == null ? null : ObjectStore.Get<IfcUnitAssignment>(refUnitsInContext); 
            } 
            set 
            { 
                // The unit assignment is cached as the object itself, not as an id.
                ObjectStore.SetInstanceAttribute<IfcUnitAssignment>(this as Instance, "UnitsInContext", value);
                refUnitsInContext = value; 
            } 
        }		
        #endregion	
        #region L-4, Italic

        private Aggregate<IfcRelDefinesByProperties> invAggIsDefinedBy;
        /// <summary>
        /// Read-only: only LoadValues assigns invAggIsDefinedBy, so it is null unless the row held
        /// a non-null IsDefinedBy id.
        /// </summary>
        public Aggregate<IfcRelDefinesByProperties> IsDefinedBy { get { EnsureLoaded(); return invAggIsDefinedBy == null ? null : ObjectStore.Get<Aggregate<IfcRelDefinesByProperties>>(invAggIsDefinedBy); } }
        #endregion	
        #region L-4, Italic

        private Aggregate<IfcRelDeclares> invAggDeclares;
        public Aggregate<IfcRelDeclares> Declares { get { EnsureLoaded(); return invAggDeclares == null ? null : ObjectStore.Get<Aggregate<IfcRelDeclares>>(invAggDeclares); } }
        #endregion	

		#endregion
        protected override void LoadValues(DataRow row)
        {
            // Base columns load first; each following column is optional, and a null id leaves its
            // field unchanged.
            base.LoadValues(row);

            var cols = row.Table.Columns;
            if(cols.Contains("RepresentationContexts")) { var id = row.Field<long?>("RepresentationContexts"); if(id != null) aggRepresentationContexts = ObjectStore.Get<Aggregate<IfcRepresentationContext>>(id.Value); }
            // The unit assignment is fetched eagerly here rather than held as an Unknown id like
            // the single references in the geometry classes.
            if(cols.Contains("UnitsInContext")) { var id = row.Field<long?>("UnitsInContext"); if(id != null) refUnitsInContext = ObjectStore.Get<IfcUnitAssignment>(id.Value); }
            if(cols.Contains("IsDefinedBy")) { var id = row.Field<long?>("IsDefinedBy"); if(id != null) invAggIsDefinedBy = ObjectStore.Get<Aggregate<IfcRelDefinesByProperties>>(id.Value); }
            if(cols.Contains("Declares")) { var id = row.Field<long?>("Declares"); if(id != null) invAggDeclares = ObjectStore.Get<Aggregate<IfcRelDeclares>>(id.Value); }
            
        }
    }
}
