/*
 * Models a material with three text attributes held in the shared attribute map and three inverse
 * relationship collections read from a data row. The text properties read and write Attributes
 * directly, while each collection getter first calls EnsureLoaded and then resolves its cached
 * aggregate through ObjectStore.Get. LoadValues runs the base loading first and then turns each
 * column's id into an aggregate from the store. The collections have no setters, so only loading
 * assigns them.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMaterial : IfcMaterialDefinition
    {
        /// <summary>
        /// Inverse collections are filled only by LoadValues and stay null when the row lacks the
        /// column or holds no id; the getters then return null, not an empty aggregate.
        /// </summary>
        private Aggregate<IfcMaterialDefinitionRepresentation> invAggHasRepresentation;
        
        private Aggregate<IfcMaterialRelationship> invAggIsRelatedWith;
        
        private Aggregate<IfcMaterialRelationship> invAggRelatesTo;
        
        public IfcLabel Name
        {
             get 
             {
						// The stored object must be a string or null; any other type makes the
						// string cast throw InvalidCastException.
						return (IfcLabel)(string)Attributes["Name"]; 
             }
             set 
             { 
                 // The value is converted to a string before it is stored, so the map holds plain
                 // text and the getter wraps it again on read.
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
        
        public Aggregate<IfcMaterialDefinitionRepresentation> HasRepresentation
        {
          get { this.EnsureLoaded();
            if (this.invAggHasRepresentation == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcMaterialDefinitionRepresentation>>(this.invAggHasRepresentation);
            }
          
          }
        }
        
        public Aggregate<IfcMaterialRelationship> IsRelatedWith
        {
          get { this.EnsureLoaded();
            if (this.invAggIsRelatedWith == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcMaterialRelationship>>(this.invAggIsRelatedWith);
            }
          
          }
        }
        
        public Aggregate<IfcMaterialRelationship> RelatesTo
        {
          get { this.EnsureLoaded();
            if (this.invAggRelatesTo == null) return null;
            else
            {
                return ObjectStore.Get<Aggregate<IfcMaterialRelationship>>(this.invAggRelatesTo);
            }
          
          }
        }
        
        protected override void LoadValues(DataRow row) {
                 
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;               
                // Each block follows the same rule: an absent column, or a DBNull cell (which
                // Field<long?> returns as null), leaves the field at its current value instead of
                // clearing it.
                long? intVal;
                if (cols.Contains("HasRepresentation"))
                {
                    intVal =(long?) row.Field<long?>("HasRepresentation");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    // The id is resolved once here, and the getter passes the result through
                    // ObjectStore.Get again on every read.
                    this.invAggHasRepresentation = ObjectStore.Get<Aggregate<IfcMaterialDefinitionRepresentation>>(intVal.Value);
                }
                
                long? intVal0;
                if (cols.Contains("IsRelatedWith"))
                {
                    intVal0 =(long?) row.Field<long?>("IsRelatedWith");
                }
                else 
                {
                    intVal0 = null;
                }
                if (intVal0 != null)                
                {
                   
                    this.invAggIsRelatedWith = ObjectStore.Get<Aggregate<IfcMaterialRelationship>>(intVal0.Value);
                }
                
                long? intVal1;
                if (cols.Contains("RelatesTo"))
                {
                    intVal1 =(long?) row.Field<long?>("RelatesTo");
                }
                else 
                {
                    intVal1 = null;
                }
                if (intVal1 != null)                
                {
                   
                    this.invAggRelatesTo = ObjectStore.Get<Aggregate<IfcMaterialRelationship>>(intVal1.Value);
                }
                
        }
    }
}
