/*
 * Abstract construction resource type carrying base costs and a base quantity. BaseCosts caches a
 * store-fetched aggregate, while BaseQuantity caches only an id wrapped in Unknown, taken from the
 * row in LoadValues or from the id SetInstanceAttribute returns on set. Both getters call
 * EnsureLoaded and then resolve through ObjectStore.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public abstract class IfcConstructionResourceType : IfcTypeResource
    {
		#region Attributes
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
                // If the store write throws, refBaseQuantity keeps its previous id.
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
            // Missing columns or null ids leave both fields unchanged.
            if(cols.Contains("BaseCosts")) { var id = row.Field<long?>("BaseCosts"); if(id != null) aggBaseCosts = ObjectStore.Get<Aggregate<IfcAppliedValue>>(id.Value); }
            if(cols.Contains("BaseQuantity")) { var id = row.Field<long?>("BaseQuantity"); if(id != null) refBaseQuantity = new Unknown(id.Value); }
        }
    }
}
