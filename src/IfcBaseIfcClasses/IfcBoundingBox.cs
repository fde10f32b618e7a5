/*
 * Describes a box by a corner point and three dimensions. XDim, YDim and ZDim are doubles stored
 * by name in Attributes, while Corner is a cached reference to an IfcCartesianPoint. LoadValues,
 * after the base loader, resolves the Corner column's id through ObjectStore. The Corner getter
 * calls EnsureLoaded and then resolves the cached point through ObjectStore again.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcBoundingBox : IfcGeometricRepresentationItem 
    {
        private IfcCartesianPoint refCorner;

        public IfcPositiveLengthMeasure XDim
        {
            get
            {
                // Each dimension unboxes to double?, so the stored value must be a boxed double or
                // null.
                return (IfcPositiveLengthMeasure)(double?)Attributes["XDim"];
            }
            set
            {
                SetAttribute("XDim", (double?)value);
            }
        }

        public IfcPositiveLengthMeasure YDim
        {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["YDim"];
            }
            set
            {
                SetAttribute("YDim", (double?)value);
            }
        }

        public IfcPositiveLengthMeasure ZDim
        {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["ZDim"];
            }
            set
            {
                SetAttribute("ZDim", (double?)value);
            }
        }

        public IfcCartesianPoint Corner
        {
            get
            {
                EnsureLoaded();
                if (refCorner == null)
                    return null;
                return ObjectStore.Get<IfcCartesianPoint>(refCorner);
            }
            set
            {
                // The store is updated first; if that call throws, refCorner keeps its previous
                // point.
                ObjectStore.SetInstanceAttribute<IfcCartesianPoint>(this, "Corner", value);
                refCorner = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            
            var colExists = row.Table.Columns;
            {
                long? val = null;
                // A row without a Corner column, or with DBNull in it, leaves refCorner as it was.
                if (colExists.Contains("Corner"))
                    val = row.Field<long?>("Corner");
                if (val != null)
                    refCorner = ObjectStore.Get<IfcCartesianPoint>((long)val);
            }
        }
    }
}
