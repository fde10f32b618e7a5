/*
 * Abstract conic curve with one Position reference, cached as an IInstance that LoadValues fills
 * from a row id and the getter resolves through ObjectStore.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public abstract class IfcConic : IfcCurve
    {
		#region Attributes

        private IInstance refPosition;
        public IfcAxis2Placement Position { 
            get 
            { 
                EnsureLoaded(); 
                return refPosition == null ? null : (IfcAxis2Placement)ObjectStore.Get(refPosition); 
            } 
            set 
            { 
                // The store is written before the field, so a failed write leaves the cached
                // reference unchanged; a value that is not an Instance throws on the cast.
                ObjectStore.SetInstanceAttribute(this as Instance, "Position", (Instance)value);
                refPosition = value; 
            } 
        }		

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            var cols = row.Table.Columns;
            if(cols.Contains("Position")) { var id = row.Field<long?>("Position"); if(id != null) refPosition = new Unknown(id.Value); }
            
        }

        #endregion
    }
}
