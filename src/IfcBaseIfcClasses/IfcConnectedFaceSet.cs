/*
 * Face set whose CfsFaces aggregate is fetched from ObjectStore by row id on load, passed through
 * ObjectStore.Get again on each read, and written through the store on set.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
    {
		#region Attributes
        #region L-4, Italic

        private Aggregate<IfcFace> aggCfsFaces;
        public Aggregate<IfcFace> CfsFaces { get { EnsureLoaded(); return aggCfsFaces == null ? null : ObjectStore.Get<Aggregate<IfcFace>>(aggCfsFaces); } set { ObjectStore.SetAggregateAttribute(this, "CfsFaces", value); aggCfsFaces = value; } }		
        #endregion	

		#endregion
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            var cols = row.Table.Columns;
            // A missing column or a null id leaves aggCfsFaces as it was, so the getter returns
            // null if it was never set.
            if(cols.Contains("CfsFaces")) { var id = row.Field<long?>("CfsFaces"); if(id != null) aggCfsFaces = ObjectStore.Get<Aggregate<IfcFace>>(id.Value); }            
        }
    }
}
