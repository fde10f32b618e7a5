/*
 * Extends a material layer with an offset direction and a list of offset length values.
 * OffsetDirection reads the shared attribute map and falls back to AXIS1. The offset list is
 * cached from a data row by LoadValues, after IfcMaterialLayer has loaded its material and set
 * link.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using System.Reflection;
    public class IfcMaterialLayerWithOffsets : IfcMaterialLayer
    {
        private Aggregate<IfcLengthMeasure> aggOffsetValues;
        
        public IfcLayerSetDirectionEnum OffsetDirection
        {
             get 
             {
				Object val = this.Attributes["OffsetDirection"];

				// A stored string must be an exact, case-sensitive member name; anything else,
				// including an empty string, drops to the AXIS1 default.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcLayerSetDirectionEnum), val))
				{
					return (IfcLayerSetDirectionEnum)Enum.Parse(typeof(IfcLayerSetDirectionEnum), (string)val);
				}
				else if (val is IfcLayerSetDirectionEnum)
				{
					return (IfcLayerSetDirectionEnum)val;
				}
				else
				{
					return IfcLayerSetDirectionEnum.AXIS1;
				}
             }
             set 
             { 
				SetAttribute<IfcLayerSetDirectionEnum>("OffsetDirection", value);           
			 }
        }
        
        public Aggregate<IfcLengthMeasure> OffsetValues
        {
          get { this.EnsureLoaded();
            if (this.aggOffsetValues == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcLengthMeasure>>(this.aggOffsetValues);
            }
          
            
          }
          set
          { 
             // The list goes to the store through SetAggregateAttribute before it replaces the
             // cache.
             ObjectStore.SetAggregateAttribute<IfcLengthMeasure>(this, "OffsetValues", value);
             this.aggOffsetValues = value;
          }
        }
        
        
        protected override void LoadValues(DataRow row) {
                 
            // Calling the base first means the layer's Material and ToMaterialLayerSet are loaded
            // along with the offsets.
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                if (cols.Contains("OffsetValues"))
                {
                    intVal =(long?) row.Field<long?>("OffsetValues");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.aggOffsetValues = ObjectStore.Get<Aggregate<IfcLengthMeasure>>(intVal.Value);
                }
                
        }
    }
}
