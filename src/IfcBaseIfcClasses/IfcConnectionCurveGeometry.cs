/*
 * Connection geometry holding two curve references, one on the relating and one on the related
 * element. Each is cached as an IInstance: LoadValues wraps the row's id in Unknown, the getter
 * calls EnsureLoaded and passes the cached value to ObjectStore.Get, and the setter writes through
 * ObjectStore before caching. The two references behave alike and are independent of each other.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public class IfcConnectionCurveGeometry : IfcConnectionGeometry
    {
		#region Attributes

        private IInstance refCurveOnRelatingElement;
        public IfcCurveOrEdgeCurve CurveOnRelatingElement { 
            get 
            { 
                EnsureLoaded(); 
                return refCurveOnRelatingElement == null ? null : (IfcCurveOrEdgeCurve)ObjectStore.Get(refCurveOnRelatingElement); 
            } 
            set 
            { 
                // The store write comes first, so if it throws the cached reference keeps its old
                // value.
                ObjectStore.SetInstanceAttribute(this as Instance, "CurveOnRelatingElement", (Instance)value);
                refCurveOnRelatingElement = value; 
            } 
        }		

        private IInstance refCurveOnRelatedElement;
        public IfcCurveOrEdgeCurve CurveOnRelatedElement { 
            get 
            { 
                EnsureLoaded(); 
                return refCurveOnRelatedElement == null ? null : (IfcCurveOrEdgeCurve)ObjectStore.Get(refCurveOnRelatedElement); 
            } 
            set 
            { 
                ObjectStore.SetInstanceAttribute(this as Instance, "CurveOnRelatedElement", (Instance)value);
                refCurveOnRelatedElement = value; 
            } 
        }		

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            var cols = row.Table.Columns;
            // Both columns are optional; a missing column or a null id leaves the field untouched
            // rather than clearing it.
            if(cols.Contains("CurveOnRelatingElement")) { var id = row.Field<long?>("CurveOnRelatingElement"); if(id != null) refCurveOnRelatingElement = new Unknown(id.Value); }
            if(cols.Contains("CurveOnRelatedElement")) { var id = row.Field<long?>("CurveOnRelatedElement"); if(id != null) refCurveOnRelatedElement = new Unknown(id.Value); }
            
        }

        #endregion
    }
}
