/*
 * Connection geometry with two solid-or-shell references for the relating and related element,
 * using cached IInstance fields that LoadValues fills as Unknown ids, that reads resolve through
 * ObjectStore.Get and that writes pass through ObjectStore.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public class IfcConnectionVolumeGeometry : IfcConnectionGeometry
    {
		#region Attributes

        private IInstance refVolumeOnRelatingElement;
        public IfcSolidOrShell VolumeOnRelatingElement { 
            get 
            { 
                EnsureLoaded(); 
                // The store result is cast to IfcSolidOrShell, so an object of another type under
                // that reference throws here.
                return refVolumeOnRelatingElement == null ? null : (IfcSolidOrShell)ObjectStore.Get(refVolumeOnRelatingElement); 
            } 
            set 
            { 
                ObjectStore.SetInstanceAttribute(this as Instance, "VolumeOnRelatingElement", (Instance)value);
                refVolumeOnRelatingElement = value; 
            } 
        }		

        private IInstance refVolumeOnRelatedElement;
        public IfcSolidOrShell VolumeOnRelatedElement { 
            get 
            { 
                EnsureLoaded(); 
                return refVolumeOnRelatedElement == null ? null : (IfcSolidOrShell)ObjectStore.Get(refVolumeOnRelatedElement); 
            } 
            set 
            { 
                // Setting null passes the cast and clears the cached reference after the store
                // write.
                ObjectStore.SetInstanceAttribute(this as Instance, "VolumeOnRelatedElement", (Instance)value);
                refVolumeOnRelatedElement = value; 
            } 
        }		

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            var cols = row.Table.Columns;
            // A null id keeps the prior value.
            if(cols.Contains("VolumeOnRelatingElement")) { var id = row.Field<long?>("VolumeOnRelatingElement"); if(id != null) refVolumeOnRelatingElement = new Unknown(id.Value); }
            if(cols.Contains("VolumeOnRelatedElement")) { var id = row.Field<long?>("VolumeOnRelatedElement"); if(id != null) refVolumeOnRelatedElement = new Unknown(id.Value); }
            
        }

        #endregion
    }
}
