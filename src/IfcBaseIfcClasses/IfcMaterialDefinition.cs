/*
 * Abstract base for the material types. It supplies three read-only inverse collections and
 * implements several select interfaces, so any derived material can be used wherever those selects
 * are expected. LoadValues reads the three columns from a row and resolves each id to an aggregate
 * in the store; the derived material classes call it through base.LoadValues before they read
 * their own columns. Each getter runs EnsureLoaded and then resolves the cached aggregate again
 * through ObjectStore.Get.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public abstract class IfcMaterialDefinition : Instance, IfcMaterialSelect, ISelectClass, IInstance, IfcObjectReferenceSelect, IfcResourceObjectSelect
    {
        /// <summary>
        /// None of the three inverse fields has a setter, so only LoadValues assigns them; each
        /// stays null while its column is missing or empty.
        /// </summary>
        private Aggregate<IfcRelAssociatesMaterial> invAggAssociatedTo;
        
        private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReferences;
        
        private Aggregate<IfcMaterialProperties> invAggHasProperties;
        
        public Aggregate<IfcRelAssociatesMaterial> AssociatedTo
        {
          get { this.EnsureLoaded();
            // A null cache returns null directly, so callers must handle null as well as an empty
            // aggregate.
            if (this.invAggAssociatedTo == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcRelAssociatesMaterial>>(this.invAggAssociatedTo);
            }
          
          }
        }
        
        public Aggregate<IfcExternalReferenceRelationship> HasExternalReferences
        {
          get { this.EnsureLoaded();
            if (this.invAggHasExternalReferences == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(this.invAggHasExternalReferences);
            }
          
          }
        }
        
        public Aggregate<IfcMaterialProperties> HasProperties
        {
          get { this.EnsureLoaded();
            if (this.invAggHasProperties == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcMaterialProperties>>(this.invAggHasProperties);
            }
          
          }
        }
        
        protected override void LoadValues(DataRow row) {
                 
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                // Field<long?> turns a DBNull cell into null, so an empty cell is handled like a
                // missing column and leaves the field unchanged.
                if (cols.Contains("AssociatedTo"))
                {
                    intVal =(long?) row.Field<long?>("AssociatedTo");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.invAggAssociatedTo = ObjectStore.Get<Aggregate<IfcRelAssociatesMaterial>>(intVal.Value);
                }
                
                long? intVal0;
                if (cols.Contains("HasExternalReferences"))
                {
                    intVal0 =(long?) row.Field<long?>("HasExternalReferences");
                }
                else 
                {
                    intVal0 = null;
                }
                if (intVal0 != null)                
                {
                   
                    this.invAggHasExternalReferences = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(intVal0.Value);
                }
                
                long? intVal1;
                if (cols.Contains("HasProperties"))
                {
                    intVal1 =(long?) row.Field<long?>("HasProperties");
                }
                else 
                {
                    intVal1 = null;
                }
                if (intVal1 != null)                
                {
                   
                    this.invAggHasProperties = ObjectStore.Get<Aggregate<IfcMaterialProperties>>(intVal1.Value);
                }
                
        }
    }
}
