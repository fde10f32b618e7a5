/*
 * Describes one layer in a material layer set: thickness, a ventilation flag, text attributes, a
 * priority, a material reference and a back link to the owning set. Scalar values are stored in
 * the shared attribute map and converted by casts on each read. The material and the back link are
 * cached by LoadValues after the base loading. The back link is held as an aggregate and exposed
 * as the first set in it.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMaterialLayer : IfcMaterialDefinition
    {
        private IfcMaterial refMaterial;
        
        /// <summary>
        /// Inverse aggregate without a setter; only LoadValues assigns it.
        /// </summary>
        private Aggregate<IfcMaterialLayerSet> invAggRefToMaterialLayerSet;
        
        public IfcNonNegativeLengthMeasure LayerThickness
        {
             get 
             {
						// The map must hold a boxed double or null; null reads as a null double?
						// that is then passed to the IfcNonNegativeLengthMeasure conversion.
						return (IfcNonNegativeLengthMeasure)(double?)Attributes["LayerThickness"]; 
             }
             set 
             { 
                 SetAttribute<double?>("LayerThickness", (double?)value); }
        }
        
        public IfcLogical IsVentilated
        {
             get 
             {
						// The map must hold a boxed bool or null; any other type, such as a
						// string, makes the unboxing cast throw.
						return (IfcLogical)(bool?)Attributes["IsVentilated"]; 
             }
             set 
             { 
                 SetAttribute<bool?>("IsVentilated", (bool?)value); }
        }
        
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
        
        public IfcInteger Priority
        {
             get 
             {
						// The value is read as int?, so a boxed long or double in the map would
						// make the unboxing throw; values must be written through this setter or
						// stored as int.
						return (IfcInteger)(int?)Attributes["Priority"]; 
             }
             set 
             { 
                 SetAttribute<int?>("Priority", (int?)value); }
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
             ObjectStore.SetInstanceAttribute<IfcMaterial>(this, "Material", value);
             this.refMaterial = value;
          }
        }
        
        public IfcMaterialLayerSet ToMaterialLayerSet
        {
          get { this.EnsureLoaded();
            if (this.invAggRefToMaterialLayerSet == null) return null;
            else
            {
                Aggregate<IfcMaterialLayerSet> tempAggregate = ObjectStore.Get<Aggregate<IfcMaterialLayerSet>>(this.invAggRefToMaterialLayerSet);
                // An empty aggregate gives null. When several sets reference this layer, only
                // index 0 is returned; for example, sets [S1, S2] yield S1.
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
                // An absent column or a DBNull cell leaves refMaterial as it was, so loading a row
                // without this column does not clear a material assigned earlier.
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
                if (cols.Contains("ToMaterialLayerSet"))
                {
                    intVal0 =(long?) row.Field<long?>("ToMaterialLayerSet");
                }
                else 
                {
                    intVal0 = null;
                }
                if (intVal0 != null)                
                {
                   
                    this.invAggRefToMaterialLayerSet = ObjectStore.Get<Aggregate<IfcMaterialLayerSet>>(intVal0.Value);
                }
                
        }
    }
}
