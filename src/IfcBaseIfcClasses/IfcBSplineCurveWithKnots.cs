/*
 * Adds knot data to a B-spline curve. KnotSpec is kept by name in Attributes, and the
 * multiplicities and knot values are cached aggregate references. LoadValues fills these from id
 * columns after the base curve's columns are loaded. Each aggregate getter calls EnsureLoaded and
 * returns null when no reference was loaded or set; otherwise it resolves the reference through
 * ObjectStore.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcBSplineCurveWithKnots : IfcBSplineCurve 
    {
        private Aggregate<IfcInteger> aggKnotMultiplicities;
        private Aggregate<IfcParameterValue> aggKnots;

        public IfcKnotType KnotSpec
        {
            get
            {
                object val = Attributes["KnotSpec"];
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcKnotType), val))
                    return (IfcKnotType)Enum.Parse(typeof(IfcKnotType), (string)val);
                if (val is IfcKnotType)
                    return (IfcKnotType)val;
                // Anything that is neither a defined name string nor an IfcKnotType value reads as
                // PIECEWISE_BEZIER_KNOTS.
                return IfcKnotType.PIECEWISE_BEZIER_KNOTS;
            }
            set
            {
                SetAttribute("KnotSpec", value);
            }
        }

        public Aggregate<IfcInteger> KnotMultiplicities
        {
            get
            {
                EnsureLoaded();
                // Null means no reference was loaded, or null was the last value set.
                if (aggKnotMultiplicities == null)
                    return null;
                return ObjectStore.Get<Aggregate<IfcInteger>>(aggKnotMultiplicities);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcInteger>(this, "KnotMultiplicities", value);
                aggKnotMultiplicities = value;
            }
        }

        public Aggregate<IfcParameterValue> Knots
        {
            get
            {
                EnsureLoaded();
                if (aggKnots == null)
                    return null;
                return ObjectStore.Get<Aggregate<IfcParameterValue>>(aggKnots);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcParameterValue>(this, "Knots", value);
                aggKnots = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            
            var colExists = row.Table.Columns;
            {
                long? val = null;
                // Field throws for a column the table lacks, so absent columns are skipped; a
                // DBNull cell reads as null and leaves the field unset.
                if (colExists.Contains("KnotMultiplicities"))
                    val = row.Field<long?>("KnotMultiplicities");
                if (val != null)
                    aggKnotMultiplicities = ObjectStore.Get<Aggregate<IfcInteger>>((long)val);
            }
            {
                // Knots is loaded independently of KnotMultiplicities, so a row can supply one
                // without the other.
                long? val = null;
                if (colExists.Contains("Knots"))
                    val = row.Field<long?>("Knots");
                if (val != null)
                    aggKnots = ObjectStore.Get<Aggregate<IfcParameterValue>>((long)val);
            }
        }
    }
}
