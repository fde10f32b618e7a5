/*
 * Connection geometry holding two point-or-vertex references, for the relating and the related
 * element. Each cached IInstance comes from LoadValues as an Unknown wrapping the row id, is
 * resolved by ObjectStore.Get after EnsureLoaded on read, and is written through ObjectStore
 * before being cached on set. IfcConnectionPointEccentricity extends this class with offsets.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public class IfcConnectionPointGeometry : IfcConnectionGeometry
    {
		#region Attributes

        private IInstance refPointOnRelatingElement;
        public IfcPointOrVertexPoint PointOnRelatingElement { 
            get 
            { 
                EnsureLoaded(); 
                return refPointOnRelatingElement == null ? null : (IfcPointOrVertexPoint)ObjectStore.Get(refPointOnRelatingElement); 
            } 
            set 
            { 
                // The cast to Instance throws for a value that is not an Instance, and either that
                // or a failing store write leaves the cached field unchanged.
                ObjectStore.SetInstanceAttribute(this as Instance, "PointOnRelatingElement", (Instance)value);
                refPointOnRelatingElement = value; 
            } 
        }		

        private IInstance refPointOnRelatedElement;
        public IfcPointOrVertexPoint PointOnRelatedElement { 
            get 
            { 
                EnsureLoaded(); 
                return refPointOnRelatedElement == null ? null : (IfcPointOrVertexPoint)ObjectStore.Get(refPointOnRelatedElement); 
            } 
            set 
            { 
                ObjectStore.SetInstanceAttribute(this as Instance, "PointOnRelatedElement", (Instance)value);
                refPointOnRelatedElement = value; 
            } 
        }		

        protected override void LoadValues(DataRow row)
        {
            // Inherited columns are read first; the two columns below are optional.
            base.LoadValues(row);

            var cols = row.Table.Columns;
            // A null id keeps any earlier reference; it does not clear it.
            if(cols.Contains("PointOnRelatingElement")) { var id = row.Field<long?>("PointOnRelatingElement"); if(id != null) refPointOnRelatingElement = new Unknown(id.Value); }
            if(cols.Contains("PointOnRelatedElement")) { var id = row.Field<long?>("PointOnRelatedElement"); if(id != null) refPointOnRelatedElement = new Unknown(id.Value); }
            
        }

        #endregion
    }
}
