/*
 * Holds a plain list of materials that can be used as a material select. The list is cached as a
 * store aggregate: LoadValues fills it from a row, and Materials resolves it through
 * ObjectStore.Get after EnsureLoaded.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMaterialList : Instance, IfcMaterialSelect, ISelectClass, IInstance
    {
        private Aggregate<IfcMaterial> aggMaterials;
        
        public Aggregate<IfcMaterial> Materials
        {
          get { this.EnsureLoaded();
            if (this.aggMaterials == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcMaterial>>(this.aggMaterials);
            }
          
            
          }
          set
          { 
             // The store is written first and the cache second, so a failing store call leaves
             // aggMaterials unchanged.
             ObjectStore.SetAggregateAttribute<IfcMaterial>(this, "Materials", value);
             this.aggMaterials = value;
          }
        }
        
        
        protected override void LoadValues(DataRow row) {
                 
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                // A missing column or a DBNull cell leaves the list untouched; if it was never set
                // it stays null, and the getter returns null until something assigns it.
                if (cols.Contains("Materials"))
                {
                    intVal =(long?) row.Field<long?>("Materials");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.aggMaterials = ObjectStore.Get<Aggregate<IfcMaterial>>(intVal.Value);
                }
                
        }
    }
}
