/*
 * Names a group of material layers and caches the layer list as a store aggregate. LoadValues
 * fills the cache from a row after the base loading. MaterialLayers resolves the cache after
 * EnsureLoaded, and the setter writes to the store before it updates the cache.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMaterialLayerSet : IfcMaterialDefinition
    {
        /// <summary>
        /// Null until loaded or assigned; while it is null, the getter returns null rather than an
        /// empty aggregate.
        /// </summary>
        private Aggregate<IfcMaterialLayer> aggMaterialLayers;
        
        public IfcLabel LayerSetName
        {
             get 
             {
						return (IfcLabel)(string)Attributes["LayerSetName"]; 
             }
             set 
             { 
                 SetAttribute<string>("LayerSetName", (string)value); }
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
        
        public Aggregate<IfcMaterialLayer> MaterialLayers
        {
          get { this.EnsureLoaded();
            if (this.aggMaterialLayers == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcMaterialLayer>>(this.aggMaterialLayers);
            }
          
            
          }
          set
          { 
             // The aggregate goes to the store first; if that call throws, aggMaterialLayers is
             // not replaced.
             ObjectStore.SetAggregateAttribute<IfcMaterialLayer>(this, "MaterialLayers", value);
             this.aggMaterialLayers = value;
          }
        }
        
        
        protected override void LoadValues(DataRow row) {
                 
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                // A missing column or a DBNull cell leaves the current layers in place.
                if (cols.Contains("MaterialLayers"))
                {
                    intVal =(long?) row.Field<long?>("MaterialLayers");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.aggMaterialLayers = ObjectStore.Get<Aggregate<IfcMaterialLayer>>(intVal.Value);
                }
                
        }
    }
}
