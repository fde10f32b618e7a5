/*
 * Extends the B-spline surface with knot data kept separately for the U and V directions. KnotSpec
 * lives by name in Attributes, and four cached aggregate references hold the U and V
 * multiplicities and knot values. LoadValues calls the base loader, which fills the control
 * points, and then fills each of the four references from its own optional id column through
 * ObjectStore. Every aggregate getter calls EnsureLoaded and returns null for an empty cache.
 * Every setter writes to ObjectStore under the property's name before replacing the cached
 * reference.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcBSplineSurfaceWithKnots : IfcBSplineSurface 
    {
        /// <summary>
        /// The four fields are independent: setting or loading one leaves the others unchanged.
        /// </summary>
        private Aggregate<IfcInteger> aggUMultiplicities;
        private Aggregate<IfcInteger> aggVMultiplicities;
        private Aggregate<IfcParameterValue> aggUKnots;
        private Aggregate<IfcParameterValue> aggVKnots;

        public IfcKnotType KnotSpec
        {
            get
            {
                object val = Attributes["KnotSpec"];
                // A string is parsed only when it is non-empty and names a member; the IsDefined
                // check keeps Enum.Parse from throwing ArgumentException on unknown names.
                if (val is string && !String.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcKnotType), val))
                    return (IfcKnotType)Enum.Parse(typeof(IfcKnotType), (string)val);
                if (val is IfcKnotType)
                    return (IfcKnotType)val;
                // This is the same fallback as the curve variant: missing or unrecognised values
                // read as PIECEWISE_BEZIER_KNOTS.
                return IfcKnotType.PIECEWISE_BEZIER_KNOTS;
            }
            set
            {
                SetAttribute("KnotSpec", value);
            }
        }

        public Aggregate<IfcInteger> UMultiplicities
        {
            get
            {
                EnsureLoaded();
                if (aggUMultiplicities == null)
                    return null;
                return ObjectStore.Get<Aggregate<IfcInteger>>(aggUMultiplicities);
            }
            set
            {
                // Passing null clears the cache, so the getter then returns null without
                // consulting ObjectStore.
                ObjectStore.SetAggregateAttribute<IfcInteger>(this, "UMultiplicities", value);
                aggUMultiplicities = value;
            }
        }

        public Aggregate<IfcInteger> VMultiplicities
        {
            get
            {
                EnsureLoaded();
                if (aggVMultiplicities == null)
                    return null;
                return ObjectStore.Get<Aggregate<IfcInteger>>(aggVMultiplicities);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcInteger>(this, "VMultiplicities", value);
                aggVMultiplicities = value;
            }
        }

        public Aggregate<IfcParameterValue> UKnots
        {
            get
            {
                EnsureLoaded();
                if (aggUKnots == null)
                    return null;
                return ObjectStore.Get<Aggregate<IfcParameterValue>>(aggUKnots);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcParameterValue>(this, "UKnots", value);
                aggUKnots = value;
            }
        }

        public Aggregate<IfcParameterValue> VKnots
        {
            get
            {
                EnsureLoaded();
                if (aggVKnots == null)
                    return null;
                return ObjectStore.Get<Aggregate<IfcParameterValue>>(aggVKnots);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcParameterValue>(this, "VKnots", value);
                aggVKnots = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            
            var colExists = row.Table.Columns;
            {
                long? val = null;
                // Each block reads one column, and a missing column or a DBNull cell leaves that
                // field as it was. For example, a row holding only UKnots and VKnots sets just
                // those two fields.
                if (colExists.Contains("UMultiplicities"))
                    val = row.Field<long?>("UMultiplicities");
                if (val != null)
                    aggUMultiplicities = ObjectStore.Get<Aggregate<IfcInteger>>((long)val);
            }
            {
                long? val = null;
                if (colExists.Contains("VMultiplicities"))
                    val = row.Field<long?>("VMultiplicities");
                if (val != null)
                    aggVMultiplicities = ObjectStore.Get<Aggregate<IfcInteger>>((long)val);
            }
            {
                long? val = null;
                if (colExists.Contains("UKnots"))
                    val = row.Field<long?>("UKnots");
                if (val != null)
                    aggUKnots = ObjectStore.Get<Aggregate<IfcParameterValue>>((long)val);
            }
            {
                long? val = null;
                if (colExists.Contains("VKnots"))
                    val = row.Field<long?>("VKnots");
                if (val != null)
                    aggVKnots = ObjectStore.Get<Aggregate<IfcParameterValue>>((long)val);
            }
        }
    }
}
