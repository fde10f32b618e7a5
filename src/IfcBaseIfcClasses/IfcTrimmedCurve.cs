/*
 * Models a trimmed curve through a basis curve reference, two trim aggregates, a sense flag and a
 * trimming preference. The basis curve is cached as an Unknown that wraps a database id, and
 * ObjectStore resolves it to an IfcCurve only when the getter runs. LoadValues, by contrast,
 * resolves the trim aggregates from their ids straight away. The setters write through ObjectStore
 * before they update the cached fields.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public class IfcTrimmedCurve : IfcBoundedCurve
    {
        
        #region Attributes

        private Unknown refBasisCurve;
        private Aggregate<object> aggTrim1;
        private Aggregate<object> aggTrim2;

        public IfcBoolean SenseAgreement { get { return (IfcBoolean)(bool?)Attributes["SenseAgreement"]; } set { SetAttribute("SenseAgreement", (bool?)value); } }

        /// <summary>
        /// A missing value, or a string that names no IfcTrimmingPreference member, falls back to
        /// CARTESIAN.
        /// </summary>
        public IfcTrimmingPreference MasterRepresentation { get { object v = Attributes["MasterRepresentation"]; if (v is string && !string.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcTrimmingPreference), v)) { return (IfcTrimmingPreference)Enum.Parse(typeof(IfcTrimmingPreference), (string)v); } else if (v is IfcTrimmingPreference) return (IfcTrimmingPreference)v; else return IfcTrimmingPreference.CARTESIAN; } set { SetAttribute("MasterRepresentation", value); } }

        /// <summary>
        /// The setter keeps only the id returned by SetInstanceAttribute, not the object passed in,
        /// so every later read goes back through ObjectStore.Get.
        /// </summary>
        public IfcCurve BasisCurve{ get { EnsureLoaded(); if (refBasisCurve == null) return null; return ObjectStore.Get<IfcCurve>(refBasisCurve); } set { long dbid = ObjectStore.SetInstanceAttribute<IfcCurve>(this, "BasisCurve", value); refBasisCurve = new Unknown(dbid); } }

        public Aggregate<object> Trim1{ get { EnsureLoaded(); if (aggTrim1 == null) return null; else return ObjectStore.Get<Aggregate<object>>(aggTrim1); } set { ObjectStore.SetAggregateAttribute(this, "Trim1", value); aggTrim1 = value; } }

        public Aggregate<object> Trim2{ get { EnsureLoaded(); if (aggTrim2 == null) return null; else return ObjectStore.Get<Aggregate<object>>(aggTrim2); } set { ObjectStore.SetAggregateAttribute(this, "Trim2", value); aggTrim2 = value; } }

        #endregion


        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            #region Attributes

            long? BasisCurve = null;
            if (cols.Contains("BasisCurve")) BasisCurve = row.Field<long?>("BasisCurve");
            // Only the id is wrapped here; unlike the two aggregates below, the curve itself is
            // not fetched until BasisCurve is read.
            if (BasisCurve.HasValue) refBasisCurve = new Unknown(BasisCurve.Value);

            long? Trim1 = null;
            if (cols.Contains("Trim1")) Trim1 = row.Field<long?>("Trim1");
            if (Trim1.HasValue) aggTrim1 = ObjectStore.Get<Aggregate<object>>(Trim1.Value);

            long? Trim2 = null;
            if (cols.Contains("Trim2")) Trim2 = row.Field<long?>("Trim2");
            if (Trim2.HasValue) aggTrim2 = ObjectStore.Get<Aggregate<object>>(Trim2.Value);
            #endregion

        }
    }

}
