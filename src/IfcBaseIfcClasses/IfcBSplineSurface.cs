/*
 * Mirrors the curve layout for an abstract B-spline surface. The U and V degrees, the surface form
 * and the closed and self-intersect flags sit by name in the inherited Attributes store. The
 * control point list is a cached aggregate reference. LoadValues runs the base loader first and
 * then resolves the ControlPointsList id through ObjectStore. The getter calls EnsureLoaded before
 * checking the cache, and the setter writes to ObjectStore before caching.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcBSplineSurface : IfcBoundedSurface 
    {
        private Aggregate<IfcCartesianPoint> aggControlPointsList;

        public IfcInteger UDegree
        {
            get
            {
                // Both degrees unbox the stored object to int?, so each entry must hold a boxed
                // int or null.
                return (IfcInteger)(int?)Attributes["UDegree"];
            }
            set
            {
                SetAttribute("UDegree", (int?)value);
            }
        }

        public IfcInteger VDegree
        {
            get
            {
                return (IfcInteger)(int?)Attributes["VDegree"];
            }
            set
            {
                SetAttribute("VDegree", (int?)value);
            }
        }

        public IfcBSplineSurfaceForm SurfaceForm
        {
            get
            {
                object val = Attributes["SurfaceForm"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBSplineSurfaceForm), val))
                    return (IfcBSplineSurfaceForm)Enum.Parse(typeof(IfcBSplineSurfaceForm), (string)val);
                if (val is IfcBSplineSurfaceForm)
                    return (IfcBSplineSurfaceForm)val;
                // Any value that is neither a defined name string nor an IfcBSplineSurfaceForm
                // value reads as CONICAL_SURF.
                return IfcBSplineSurfaceForm.CONICAL_SURF;
            }
            set
            {
                SetAttribute("SurfaceForm", value);
            }
        }

        public IfcLogical UClosed
        {
            get
            {
                // Unboxing to bool? requires a boxed bool or null; the conversion to IfcLogical is
                // applied after that.
                return (IfcLogical)(bool?)Attributes["UClosed"];
            }
            set
            {
                SetAttribute("UClosed", (bool?)value);
            }
        }

        public IfcLogical VClosed
        {
            get
            {
                return (IfcLogical)(bool?)Attributes["VClosed"];
            }
            set
            {
                SetAttribute("VClosed", (bool?)value);
            }
        }

        public IfcLogical SelfIntersect
        {
            get
            {
                return (IfcLogical)(bool?)Attributes["SelfIntersect"];
            }
            set
            {
                SetAttribute("SelfIntersect", (bool?)value);
            }
        }

        public Aggregate<IfcCartesianPoint> ControlPointsList
        {
            get
            {
                EnsureLoaded();
                // Returns null without calling ObjectStore when nothing is cached.
                if (aggControlPointsList == null)
                    return null;
                return ObjectStore.Get<Aggregate<IfcCartesianPoint>>(aggControlPointsList);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcCartesianPoint>(this, "ControlPointsList", value);
                aggControlPointsList = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            
            var colExists = row.Table.Columns;
            {
                long? val = null;
                // The column is optional: if it is missing or holds DBNull, aggControlPointsList
                // keeps its prior value.
                if (colExists.Contains("ControlPointsList"))
                    val = row.Field<long?>("ControlPointsList");
                if (val != null)
                    aggControlPointsList = ObjectStore.Get<Aggregate<IfcCartesianPoint>>((long)val);
            }
        }
    }
}
