/*
 * Groups material constituents under a name and a description and holds the constituent list as a
 * cached store aggregate. LoadValues fills that cache from a row after the base loading. The
 * getter resolves the cache through ObjectStore.Get after EnsureLoaded, and the setter writes to
 * the store before it replaces the cache.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMaterialConstituentSet : IfcMaterialDefinition
    {
        /// <summary>
        /// Null until loaded or set; while it is null, MaterialConstituents returns null, not an
        /// empty aggregate.
        /// </summary>
        private Aggregate<IfcMaterialConstituent> aggMaterialConstituents;
        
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
        
        public Aggregate<IfcMaterialConstituent> MaterialConstituents
        {
          get { this.EnsureLoaded();
            if (this.aggMaterialConstituents == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcMaterialConstituent>>(this.aggMaterialConstituents);
            }
          
            
          }
          set
          { 
             ObjectStore.SetAggregateAttribute<IfcMaterialConstituent>(this, "MaterialConstituents", value);
             this.aggMaterialConstituents = value;
          }
        }
        
        
        protected override void LoadValues(DataRow row) {
                 
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                // An absent column or a DBNull cell leaves aggMaterialConstituents as it was, so a
                // value assigned through the setter survives a reload from a row that lacks this
                // column.
                if (cols.Contains("MaterialConstituents"))
                {
                    intVal =(long?) row.Field<long?>("MaterialConstituents");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.aggMaterialConstituents = ObjectStore.Get<Aggregate<IfcMaterialConstituent>>(intVal.Value);
                }
                
        }
    }
}
