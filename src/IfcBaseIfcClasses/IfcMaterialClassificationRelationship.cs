/*
 * Links a material to a collection of classifications and keeps both as cached store references.
 * LoadValues fills them from a data row and the setters replace them. Getters call EnsureLoaded
 * before resolving the cache through ObjectStore.Get. Setters push each change to the store before
 * caching it.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMaterialClassificationRelationship : Instance
    {
        /// <summary>
        /// Null until loaded or assigned; while it is null the getter returns null without asking
        /// the store.
        /// </summary>
        private Aggregate<IfcClassificationSelect> aggMaterialClassifications;
        
        private IfcMaterial refClassifiedMaterial;
        
        public Aggregate<IfcClassificationSelect> MaterialClassifications
        {
          get { this.EnsureLoaded();
            if (this.aggMaterialClassifications == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcClassificationSelect>>(this.aggMaterialClassifications);
            }
          
            
          }
          set
          { 
             // Aggregates go through SetAggregateAttribute, while single references use
             // SetInstanceAttribute; the assigned aggregate itself is then cached, not a store id.
             ObjectStore.SetAggregateAttribute<IfcClassificationSelect>(this, "MaterialClassifications", value);
             this.aggMaterialClassifications = value;
          }
        }
        
        public IfcMaterial ClassifiedMaterial
        {
          get { this.EnsureLoaded();
            if (this.refClassifiedMaterial == null) return null;
            else
            {
                return ObjectStore.Get<IfcMaterial>(this.refClassifiedMaterial);
            }
          
            
          }
          set
          { 
             ObjectStore.SetInstanceAttribute<IfcMaterial>(this, "ClassifiedMaterial", value);
             this.refClassifiedMaterial = value;
          }
        }
        
        
        protected override void LoadValues(DataRow row) {
                 
            // A missing column or a DBNull cell keeps the previously cached value, so a partial
            // row does not clear references that were set earlier.
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                if (cols.Contains("MaterialClassifications"))
                {
                    intVal =(long?) row.Field<long?>("MaterialClassifications");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.aggMaterialClassifications = ObjectStore.Get<Aggregate<IfcClassificationSelect>>(intVal.Value);
                }
                
                long? intVal0;
                if (cols.Contains("ClassifiedMaterial"))
                {
                    intVal0 =(long?) row.Field<long?>("ClassifiedMaterial");
                }
                else 
                {
                    intVal0 = null;
                }
                if (intVal0 != null)                
                {
                   
                    this.refClassifiedMaterial = ObjectStore.Get<IfcMaterial>(intVal0.Value);
                }
                
        }
    }
}
