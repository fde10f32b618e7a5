/*
 * Adds a reference to the represented material on top of a product representation. The reference
 * is cached from a data row after the base loading and resolved through the object store on each
 * read.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMaterialDefinitionRepresentation : IfcProductRepresentation
    {
        private IfcMaterial refRepresentedMaterial;
        
        public IfcMaterial RepresentedMaterial
        {
          get { this.EnsureLoaded();
            if (this.refRepresentedMaterial == null) return null;
            else
            {
                return ObjectStore.Get<IfcMaterial>(this.refRepresentedMaterial);
            }
          
            
          }
          set
          { 
             // The store is updated before the cache, so an exception from SetInstanceAttribute
             // leaves refRepresentedMaterial unchanged.
             ObjectStore.SetInstanceAttribute<IfcMaterial>(this, "RepresentedMaterial", value);
             this.refRepresentedMaterial = value;
          }
        }
        
        
        protected override void LoadValues(DataRow row) {
                 
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                // If the column is missing or the cell is DBNull, the reference keeps its previous
                // value instead of being cleared.
                if (cols.Contains("RepresentedMaterial"))
                {
                    intVal =(long?) row.Field<long?>("RepresentedMaterial");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.refRepresentedMaterial = ObjectStore.Get<IfcMaterial>(intVal.Value);
                }
                
        }
    }
}
