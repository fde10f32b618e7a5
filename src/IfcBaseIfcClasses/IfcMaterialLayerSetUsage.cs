/*
 * Describes how a material layer set is applied: its direction, sense, offset, reference extent
 * and the layer set itself. The enum attributes are read from the shared attribute map either as
 * member-name strings or as enum values, and fall back to a fixed default instead of null. Length
 * values are cast on read. The layer set reference is cached by LoadValues after the base loading
 * and resolved through the object store on each read.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using System.Reflection;
    public class IfcMaterialLayerSetUsage : IfcMaterialUsageDefinition
    {
        /// <summary>
        /// Null until loaded or set; while it is null, ForLayerSet returns null.
        /// </summary>
        private IfcMaterialLayerSet refForLayerSet;
        
        public IfcLayerSetDirectionEnum LayerSetDirection
        {
             get 
             {
				Object val = this.Attributes["LayerSetDirection"];

				// Enum.IsDefined matches names exactly and case-sensitively, so "axis1" in lower
				// case, or a numeric string, is not parsed and falls to the AXIS1 default.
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
					// This property has no null state, so an absent or unreadable value cannot be
					// told apart from a stored AXIS1.
					return IfcLayerSetDirectionEnum.AXIS1;
				}
             }
             set 
             { 
				// The setter stores the enum value itself, which the getter's second branch then
				// returns unchanged.
				SetAttribute<IfcLayerSetDirectionEnum>("LayerSetDirection", value);           
			 }
        }
        
        /// <summary>
        /// A missing or unrecognised stored value reads as POSITIVE.
        /// </summary>
        public IfcDirectionSenseEnum DirectionSense
        {
             get 
             {
				Object val = this.Attributes["DirectionSense"];

				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcDirectionSenseEnum), val))
				{
					return (IfcDirectionSenseEnum)Enum.Parse(typeof(IfcDirectionSenseEnum), (string)val);
				}
				else if (val is IfcDirectionSenseEnum)
				{
					return (IfcDirectionSenseEnum)val;
				}
				else
				{
					return IfcDirectionSenseEnum.POSITIVE;
				}
             }
             set 
             { 
				SetAttribute<IfcDirectionSenseEnum>("DirectionSense", value);           
			 }
        }
        
        public IfcLengthMeasure OffsetFromReferenceLine
        {
             get 
             {
						// The map must hold a boxed double or null; any other boxed numeric type
						// throws on unboxing.
						return (IfcLengthMeasure)(double?)Attributes["OffsetFromReferenceLine"]; 
             }
             set 
             { 
                 SetAttribute<double?>("OffsetFromReferenceLine", (double?)value); }
        }
        
        public IfcPositiveLengthMeasure ReferenceExtent
        {
             get 
             {
						return (IfcPositiveLengthMeasure)(double?)Attributes["ReferenceExtent"]; 
             }
             set 
             { 
                 SetAttribute<double?>("ReferenceExtent", (double?)value); }
        }
        
        public IfcMaterialLayerSet ForLayerSet
        {
          get { this.EnsureLoaded();
            if (this.refForLayerSet == null) return null;
            else
            {
                return ObjectStore.Get<IfcMaterialLayerSet>(this.refForLayerSet);
            }
          
            
          }
          set
          { 
             ObjectStore.SetInstanceAttribute<IfcMaterialLayerSet>(this, "ForLayerSet", value);
             this.refForLayerSet = value;
          }
        }
        
        
        protected override void LoadValues(DataRow row) {
                 
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                // An absent column or a DBNull cell keeps refForLayerSet unchanged.
                if (cols.Contains("ForLayerSet"))
                {
                    intVal =(long?) row.Field<long?>("ForLayerSet");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.refForLayerSet = ObjectStore.Get<IfcMaterialLayerSet>(intVal.Value);
                }
                
        }
    }
}
