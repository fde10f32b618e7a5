/*
 * Exposes a mapped item's two references, a representation map as the source and a transformation
 * operator as the target, both backed by an object store. LoadValues lets the base class read its
 * own columns first and then fills the two cached reference fields from the row. Each getter calls
 * EnsureLoaded and then resolves the cached reference through ObjectStore.Get. Each setter writes
 * to the store before it updates the cache, so if the store call throws, the cached field keeps
 * its old value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    public class IfcMappedItem : IfcRepresentationItem
    {
        private IfcRepresentationMap refMappingSource;
        /// <summary>
        /// The target is kept only as an Unknown that wraps a row id, never as the operator object
        /// itself; the getter turns it into an IfcCartesianTransformationOperator on every read.
        /// </summary>
        private Unknown refMappingTarget;
        
        public IfcRepresentationMap MappingSource
        {
          get { this.EnsureLoaded();
            if (this.refMappingSource == null) return null;
            else
            {
                return ObjectStore.Get<IfcRepresentationMap>(this.refMappingSource);
            }
          
            
          }
          set
          { 
             ObjectStore.SetInstanceAttribute<IfcRepresentationMap>(this, "MappingSource", value);
             this.refMappingSource = value;
          }
        }
        
        public IfcCartesianTransformationOperator MappingTarget
        {
          get { this.EnsureLoaded();
            if (this.refMappingTarget == null) return null;
            else
            {
                return ObjectStore.Get<IfcCartesianTransformationOperator>(this.refMappingTarget);
            }
          
            
          }
          set
          { 
             // The store returns a row id for the assigned operator, and only that id is kept,
             // wrapped in Unknown.
             long rowId = ObjectStore.SetInstanceAttribute<IfcCartesianTransformationOperator>(this, "MappingTarget", value);
             this.refMappingTarget = new Unknown(rowId);
          }
        }
        
        
        protected override void LoadValues(DataRow row) {
                 
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;               
                long? intVal;
                if (cols.Contains("MappingSource"))
                {
                    intVal =(long?) row.Field<long?>("MappingSource");
                }
                else 
                {
                    intVal = null;
                }
                if (intVal != null)                
                {
                   
                    this.refMappingSource = ObjectStore.Get<IfcRepresentationMap>(intVal.Value);
                }
                
                long? unkVal;
                if (cols.Contains("MappingTarget"))
                {
                    unkVal =(long?) row.Field<long?>("MappingTarget");
                }
                else 
                {
                    unkVal = null;
                }
                if (unkVal != null)                
                {
                   
                    this.refMappingTarget = new Unknown(unkVal.Value);
                }
                
        }
    }
}
