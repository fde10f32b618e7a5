/*
 * Connection geometry holding two surface-or-face-surface references, one per side of the
 * connection. Reads call EnsureLoaded and resolve the cached IInstance with ObjectStore.Get,
 * casting the result; writes go to ObjectStore first and are then cached. LoadValues supplies the
 * cached values as Unknown wrappers around the row ids.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
    {
		#region Attributes

        private IInstance refSurfaceOnRelatingElement;
        public IfcSurfaceOrFaceSurface SurfaceOnRelatingElement { 
            get 
            { 
                EnsureLoaded(); 
                // A null field returns null without any store lookup.
                return refSurfaceOnRelatingElement == null ? null : (IfcSurfaceOrFaceSurface)ObjectStore.Get(refSurfaceOnRelatingElement); 
            } 
            set 
            { 
                ObjectStore.SetInstanceAttribute(this as Instance, "SurfaceOnRelatingElement", (Instance)value);
                refSurfaceOnRelatingElement = value; 
            } 
        }		

        private IInstance refSurfaceOnRelatedElement;
        public IfcSurfaceOrFaceSurface SurfaceOnRelatedElement { 
            get 
            { 
                EnsureLoaded(); 
                return refSurfaceOnRelatedElement == null ? null : (IfcSurfaceOrFaceSurface)ObjectStore.Get(refSurfaceOnRelatedElement); 
            } 
            set 
            { 
                ObjectStore.SetInstanceAttribute(this as Instance, "SurfaceOnRelatedElement", (Instance)value);
                refSurfaceOnRelatedElement = value; 
            } 
        }		

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            var cols = row.Table.Columns;
            // Each column is checked before Field is called, so tables lacking a column load
            // without error; a DBNull id becomes null and is skipped.
            if(cols.Contains("SurfaceOnRelatingElement")) { var id = row.Field<long?>("SurfaceOnRelatingElement"); if(id != null) refSurfaceOnRelatingElement = new Unknown(id.Value); }
            if(cols.Contains("SurfaceOnRelatedElement")) { var id = row.Field<long?>("SurfaceOnRelatedElement"); if(id != null) refSurfaceOnRelatedElement = new Unknown(id.Value); }
            
        }

        #endregion
    }
}
