/*
 * Abstract construction resource adding a usage time, base costs and a base quantity, each backed
 * by the store. Reads call EnsureLoaded and resolve the cached field through ObjectStore.Get;
 * writes go through ObjectStore first and then update the cache. The three fields are cached
 * differently: Usage as the fetched object, BaseCosts as a fetched aggregate, and BaseQuantity as
 * an Unknown holding an id.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public abstract class IfcConstructionResource : IfcResource
    {
		#region Attributes
        #region L-4

        private IfcResourceTime refUsage;
        public IfcResourceTime Usage { 
            get 
            { 
                EnsureLoaded(); 
                return refUsage == null ? null : ObjectStore.Get<IfcResourceTime>(refUsage); 
            } 
            set 
            { 
                ObjectStore.SetInstanceAttribute<IfcResourceTime>(this as Instance, "Usage", value);
                refUsage = value; 
            } 
        }		
        #endregion	
        #region L-4

        private Aggregate<IfcAppliedValue> aggBaseCosts;
        public Aggregate<IfcAppliedValue> BaseCosts { get { EnsureLoaded(); return aggBaseCosts == null ? null : ObjectStore.Get<Aggregate<IfcAppliedValue>>(aggBaseCosts); } set { ObjectStore.SetAggregateAttribute(this, "BaseCosts", value); aggBaseCosts = value; } }		
        #endregion	
        #region L-4

        private Unknown refBaseQuantity;
         public IfcPhysicalQuantity BaseQuantity { 
            get 
            { 
                EnsureLoaded(); 
                return refBaseQuantity == null ? null : ObjectStore.Get<IfcPhysicalQuantity>(refBaseQuantity); 
            } 
            set 
            { 
                // BaseQuantity keeps only the id the store returns, wrapped in Unknown, rather
                // than the object passed in.
                long instance = ObjectStore.SetInstanceAttribute<IfcPhysicalQuantity>(this as Instance, "BaseQuantity", value);
                refBaseQuantity = new Unknown(instance); 
            } 
        }		
        #endregion	

		#endregion
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            var cols = row.Table.Columns;
            // Usage and BaseCosts are fetched from the store at load time, while BaseQuantity
            // stays an id until read; missing columns or null ids leave fields unchanged.
            if(cols.Contains("Usage")) { var id = row.Field<long?>("Usage"); if(id != null) refUsage = ObjectStore.Get<IfcResourceTime>(id.Value); }
            if(cols.Contains("BaseCosts")) { var id = row.Field<long?>("BaseCosts"); if(id != null) aggBaseCosts = ObjectStore.Get<Aggregate<IfcAppliedValue>>(id.Value); }
            if(cols.Contains("BaseQuantity")) { var id = row.Field<long?>("BaseQuantity"); if(id != null) refBaseQuantity = new Unknown(id.Value); }
        }
    }
}
