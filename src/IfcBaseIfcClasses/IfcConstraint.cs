/*
 * Abstract constraint base with three kinds of attributes. Plain values such as name, description,
 * source, creation time and grades are read from and written to Attributes directly; the creating
 * actor is a cached reference resolved through ObjectStore; and two inverse aggregates are
 * read-only, filled only from a row in LoadValues. ConstraintGrade parses a stored name or accepts
 * an enum value, defaulting to ADVISORY.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public abstract class IfcConstraint : Instance, IfcResourceObjectSelect
    {
		#region Attributes
        #region L+3

        /// <summary>
        /// Plain string attributes skip EnsureLoaded; the explicit casts convert between string and
        /// the wrapper type in each direction.
        /// </summary>
        public IfcLabel Name { get { return (IfcLabel)(string)Attributes["Name"]; } set { this.SetAttribute("Name", (string)value); } }
        #endregion	
        #region L+3

        public IfcText Description { get { return (IfcText)(string)Attributes["Description"]; } set { this.SetAttribute("Description", (string)value); } }
        #endregion	
        #region L+3

        public IfcConstraintEnum ConstraintGrade { 
            get
            {
                var value = Attributes["ConstraintGrade"];

                // Only an exact, non-empty constant name parses; any other string, a null, or a
                // value of an unrelated type falls through to ADVISORY.
                if(value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcConstraintEnum), value))
                    return (IfcConstraintEnum) Enum.Parse(typeof(IfcConstraintEnum), (string)value);

                if(value is IfcConstraintEnum)
                    return (IfcConstraintEnum)value;
                    
                return IfcConstraintEnum.ADVISORY;
            }
             // The setter passes the enum value itself, which the getter's second check accepts
             // back without parsing.
             set { this.SetAttribute("ConstraintGrade", value); }
        }
        #endregion	
        #region L+3

        public IfcLabel ConstraintSource { get { return (IfcLabel)(string)Attributes["ConstraintSource"]; } set { this.SetAttribute("ConstraintSource", (string)value); } }
        #endregion	
        #region L+3

        public IfcDateTime CreationTime { get { return (IfcDateTime)(string)Attributes["CreationTime"]; } set { this.SetAttribute("CreationTime", (string)value); } }
        #endregion	
        #region L+3

        public IfcLabel UserDefinedGrade { get { return (IfcLabel)(string)Attributes["UserDefinedGrade"]; } set { this.SetAttribute("UserDefinedGrade", (string)value); } }
        #endregion	
        #region L-2

        private IInstance refCreatingActor;
        public IfcActorSelect CreatingActor { 
            get 
            { 
                EnsureLoaded(); 
                return refCreatingActor == null ? null : (IfcActorSelect)ObjectStore.Get(refCreatingActor); 
            } 
            set 
            { 
                // The value is cast to Instance before the store write; a non-Instance actor
                // throws and leaves refCreatingActor as it was.
                ObjectStore.SetInstanceAttribute(this as Instance, "CreatingActor", (Instance)value);
                refCreatingActor = value; 
            } 
        }		
        #endregion	
        #region L-4, Italic

        /// <summary>
        /// No setter exists, so this inverse aggregate is assigned only in LoadValues and stays
        /// null when the row lacks it.
        /// </summary>
        private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReferences;
        public Aggregate<IfcExternalReferenceRelationship> HasExternalReferences { get { EnsureLoaded(); return invAggHasExternalReferences == null ? null : ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReferences); } }
        #endregion	
        #region L-4, Italic

        private Aggregate<IfcResourceConstraintRelationship> invAggPropertiesForConstraint;
        public Aggregate<IfcResourceConstraintRelationship> PropertiesForConstraint { get { EnsureLoaded(); return invAggPropertiesForConstraint == null ? null : ObjectStore.Get<Aggregate<IfcResourceConstraintRelationship>>(invAggPropertiesForConstraint); } }
        #endregion	

		#endregion
        protected override void LoadValues(DataRow row)
        {
            // Only the actor reference and the two inverse aggregates come from the row here; the
            // plain attributes are read straight from Attributes.
            var cols = row.Table.Columns;
            if(cols.Contains("CreatingActor")) { var id = row.Field<long?>("CreatingActor"); if(id != null) refCreatingActor = new Unknown(id.Value); }
            // Aggregates are fetched from ObjectStore by id at load time; the getter passes the
            // fetched object to ObjectStore.Get again on every read.
            if(cols.Contains("HasExternalReferences")) { var id = row.Field<long?>("HasExternalReferences"); if(id != null) invAggHasExternalReferences = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(id.Value); }
            if(cols.Contains("PropertiesForConstraint")) { var id = row.Field<long?>("PropertiesForConstraint"); if(id != null) invAggPropertiesForConstraint = ObjectStore.Get<Aggregate<IfcResourceConstraintRelationship>>(id.Value); }
            
        }
    }
}
