/*
 * Exposes an abstract B-spline curve's attributes. Degree, CurveForm, ClosedCurve and
 * SelfIntersect are read and written by name in the inherited Attributes store. The control point
 * list is held as a cached aggregate reference. LoadValues runs the base loader first and then
 * resolves the row's ControlPointsList id through ObjectStore. The getter calls EnsureLoaded
 * before reading the cache and then fetches the aggregate from ObjectStore again.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcBSplineCurve : IfcBoundedCurve 
    {
        private Aggregate<IfcCartesianPoint> aggControlPointsList;

        public IfcInteger Degree
        {
            get
            {
                // The stored value must be a boxed int or null; unboxing a boxed long, or any
                // other type, to int? throws InvalidCastException.
                return (IfcInteger)(int?)Attributes["Degree"];
            }
            set
            {
                SetAttribute("Degree", (int?)value);
            }
        }

        public IfcBSplineCurveForm CurveForm
        {
            get
            {
                object val = Attributes["CurveForm"];
                // Enum.IsDefined with a string matches member names only, so a stored "3" is not
                // parsed and falls through to the checks below.
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcBSplineCurveForm), val))
                    return (IfcBSplineCurveForm)Enum.Parse(typeof(IfcBSplineCurveForm), (string)val);
                if (val is IfcBSplineCurveForm)
                    return (IfcBSplineCurveForm)val;
                // Null, empty and unrecognised values all read as CIRCULAR_ARC, so they cannot be
                // told apart from an explicit CIRCULAR_ARC.
                return IfcBSplineCurveForm.CIRCULAR_ARC;
            }
            set
            {
                SetAttribute("CurveForm", value);
            }
        }

        public IfcLogical ClosedCurve
        {
            get
            {
                return (IfcLogical)(bool?)Attributes["ClosedCurve"];
            }
            set
            {
                SetAttribute("ClosedCurve", (bool?)value);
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
                if (aggControlPointsList == null)
                    return null;
                return ObjectStore.Get<Aggregate<IfcCartesianPoint>>(aggControlPointsList);
            }
            set
            {
                // The store is written before the cache, so if SetAggregateAttribute throws, the
                // old reference stays in place.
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
                if (colExists.Contains("ControlPointsList"))
                    val = row.Field<long?>("ControlPointsList");
                if (val != null)
                    aggControlPointsList = ObjectStore.Get<Aggregate<IfcCartesianPoint>>((long)val);
            }
        }
    }
}
