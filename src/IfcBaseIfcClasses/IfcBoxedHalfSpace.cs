/*
 * Adds an enclosing IfcBoundingBox to a half-space solid, held as a cached reference. LoadValues
 * resolves it from the Enclosure column's id through ObjectStore after the base loader runs. The
 * getter calls EnsureLoaded and returns null when no box was loaded or set; the setter writes to
 * ObjectStore before caching.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcBoxedHalfSpace : IfcHalfSpaceSolid 
    {
        private IfcBoundingBox refEnclosure;

        public IfcBoundingBox Enclosure
        {
            get
            {
                EnsureLoaded();
                if (refEnclosure == null)
                    return null;
                return ObjectStore.Get<IfcBoundingBox>(refEnclosure);
            }
            set
            {
                ObjectStore.SetInstanceAttribute<IfcBoundingBox>(this, "Enclosure", value);
                refEnclosure = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            
            var colExists = row.Table.Columns;
            {
                long? val = null;
                if (colExists.Contains("Enclosure"))
                    val = row.Field<long?>("Enclosure");
                if (val != null)
                    refEnclosure = ObjectStore.Get<IfcBoundingBox>((long)val);
            }
        }
    }
}
