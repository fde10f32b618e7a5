/*
 * Describes one constituent of a material set: text attributes, a fraction, a material reference
 * and a back link to the owning constituent set. Scalar attributes live in the shared attribute
 * map. The material and the back link are cached from a data row by LoadValues after the base
 * loading. The back link is stored as an aggregate but exposed as a single set, taken from the
 * first entry.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMaterialConstituent : IfcMaterialDefinition
    {
        private IfcMaterial refMaterial;
        
        /// <summary>
        /// Inverse collection with no setter; LoadValues is the only code here that assigns it.
        /// </summary>
        private Aggregate<IfcMaterialConstituentSet> invAggRefToMaterialConstituentSet;
        
        public IfcLabel Name
        {
             get 
             {
						return (IfcLabel)(string)Attributes["Name"]; 
             }
             set 
             { 
                 SetAttribute<string>("Name", (string)value); }
        }
        
        public IfcText Description
        {
             get 
             {
						return (IfcText)(string)Attributes["Description"]; 
             }
             set 
             { 
                 SetAttribute<string>("Description", (string)value); }
        }
        
        public IfcNormalisedRatioMeasure Fraction
        {
             get 
             {
						// The stored object must be a boxed double or null. Null unboxes to a null
						// double?, while a boxed int or decimal would throw InvalidCastException.
						return (IfcNormalisedRatioMeasure)(double?)Attributes["Fraction"]; 
             }
             set 
             { 
                 SetAttribute<double?>("Fraction", (double?)value); }
        }
        
        public IfcLabel Category
        {
             get 
             {
						return (IfcLabel)(string)Attributes["Category"]; 
             }
             set 
             { 
                 SetAttribute<string>("Category", (string)value); }
        }
        
        public IfcMaterial Material
        {
          get { this.EnsureLoaded();
            if (this.refMaterial == null) return null;
            else
            {
                return ObjectStore.Get<IfcMaterial>(this.refMaterial);
            }
          
            
          }
          set
          { 
             // The store is written first and the cache second, so if the store call throws,
             // refMaterial keeps its old value.
             ObjectStore.SetInstanceAttribute<IfcMaterial>(this, "Material", value);
             this.refMaterial = value;
          }
        }
        
        public IfcMaterialConstituentSet ToMaterialConstituentSet
        {
          get { this.EnsureLoaded();
            if (this.invAggRefToMaterialConstituentSet == null) return null;
            else
            {
                Aggregate<IfcMaterialConstituentSet> tempAggregate = ObjectStore.Get<Aggregate<IfcMaterialConstituentSet>>(this.invAggRefToMaterialConstituentSet);
                // An empty aggregate gives null. When several sets refer to this constituent, only
                // the entry at index 0 is returned; for an aggregate holding sets A and B, the
                // result is A.
                if (tempAggregate.Count > 0)
                    return tempAggregate[0];
                else
                    return null;
            }
          
          }
        }
        
        protected override void LoadValues(DataRow row) {
                 
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                if (cols.Contains("Material"))
                {
                    intVal =(long?) row.Field<long?>("Material");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.refMaterial = ObjectStore.Get<IfcMaterial>(intVal.Value);
                }
                
                long? intVal0;
                // The column name differs from the field name, and the id resolves to the whole
                // aggregate rather than to a single set.
                if (cols.Contains("ToMaterialConstituentSet"))
                {
                    intVal0 =(long?) row.Field<long?>("ToMaterialConstituentSet");
                }
                else 
                {
                    intVal0 = null;
                }
                if (intVal0 != null)                
                {
                   
                    this.invAggRefToMaterialConstituentSet = ObjectStore.Get<Aggregate<IfcMaterialConstituentSet>>(intVal0.Value);
                }
                
        }
    }
}
