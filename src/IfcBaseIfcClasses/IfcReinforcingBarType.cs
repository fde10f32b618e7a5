/*
 * Type-level counterpart of the reinforcing bar. It repeats the bar's diameter, area, length and
 * surface attributes, adds a bending shape code, and holds bending parameters as an aggregate of
 * untyped objects. PredefinedType is non-nullable here and falls back to ANCHORING, whereas
 * IfcReinforcingBar exposes the same enum as nullable. Scalar values use the inherited attribute
 * map. BendingParameters is cached in a field that LoadValues fills from a row id after the base
 * class has loaded its own columns.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcReinforcingBarType : IfcReinforcingElementType
    {
        /// <summary>
        /// The element type is object, so this class does no type checking on the entries, and
        /// readers must cast each one.
        /// </summary>
        private Aggregate<object> aggBendingParameters;

        public IfcReinforcingBarTypeEnum PredefinedType {
            get
            {
              // Parsing needs an exact, case-sensitive constant name. Empty strings are rejected
              // before IsDefined is called.
              if (Attributes["PredefinedType"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["PredefinedType"]) &&
                 Enum.IsDefined(typeof(IfcReinforcingBarTypeEnum), Attributes["PredefinedType"])
              ) return (IfcReinforcingBarTypeEnum)Enum.Parse(typeof(IfcReinforcingBarTypeEnum), (string)Attributes["PredefinedType"]);

              if (Attributes["PredefinedType"] is IfcReinforcingBarTypeEnum)
                    return (IfcReinforcingBarTypeEnum)Attributes["PredefinedType"];

                // For example, a stored "Anchoring" fails the case-sensitive check, and a boxed
                // int 2 matches neither branch, so both read as ANCHORING, the same as an explicit
                // ANCHORING.
                return IfcReinforcingBarTypeEnum.ANCHORING;
            }
            set
            {
                this.SetAttribute<IfcReinforcingBarTypeEnum>("PredefinedType", value);
            }
        }
        public IfcPositiveLengthMeasure NominalDiameter {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["NominalDiameter"];
            }
            set
            {
                this.SetAttribute<double?>("NominalDiameter", (double?)value);
            }
        }
        public IfcAreaMeasure CrossSectionArea {
            get
            {
                return (IfcAreaMeasure)(double?)Attributes["CrossSectionArea"];
            }
            set
            {
                this.SetAttribute<double?>("CrossSectionArea", (double?)value);
            }
        }
        public IfcPositiveLengthMeasure BarLength {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)Attributes["BarLength"];
            }
            set
            {
                this.SetAttribute<double?>("BarLength", (double?)value);
            }
        }
        public IfcReinforcingBarSurfaceEnum? BarSurface {
            get
            {
              // BarSurface stays nullable here, so an unreadable surface reads as null, not as a
              // default.
              if (Attributes["BarSurface"] is string &&
                 !string.IsNullOrEmpty((string)Attributes["BarSurface"]) &&
                 Enum.IsDefined(typeof(IfcReinforcingBarSurfaceEnum), Attributes["BarSurface"])
              ) return (IfcReinforcingBarSurfaceEnum)Enum.Parse(typeof(IfcReinforcingBarSurfaceEnum), (string)Attributes["BarSurface"]);

              if (Attributes["BarSurface"] is IfcReinforcingBarSurfaceEnum)
                    return (IfcReinforcingBarSurfaceEnum?)Attributes["BarSurface"];

                return default(IfcReinforcingBarSurfaceEnum?);
            }
            set
            {
                this.SetAttribute<IfcReinforcingBarSurfaceEnum?>("BarSurface", value);
            }
        }
        public IfcLabel BendingShapeCode {
            get
            {
                // The shape code is stored as a string, and a non-string stored value makes the
                // cast throw InvalidCastException.
                return (IfcLabel)(string)Attributes["BendingShapeCode"];
            }
            set
            {
                this.SetAttribute<string>("BendingShapeCode", (string)value);
            }
        }

        public Aggregate<object> BendingParameters
        {
            get
            {
              // EnsureLoaded precedes the null check. A null field returns null, and otherwise the
              // cached aggregate is passed through ObjectStore.Get.
              EnsureLoaded();
              if(this.aggBendingParameters == null) return null;
              return ObjectStore.Get<Aggregate<object>>(this.aggBendingParameters);
            }
            set
            {
                // The store is updated first, so an exception leaves aggBendingParameters holding
                // its previous aggregate.
                ObjectStore.SetAggregateAttribute<object>(this, "BendingParameters", value);
                this.aggBendingParameters = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            // The base class loads first, so inherited columns are read before BendingParameters.
            base.LoadValues(row);
            DataColumnCollection attrs = (DataColumnCollection)row.Table.Columns;
            long? BendingParameters = null;
            // An absent column or a null cell keeps the previous field. For example, an id of 30
            // caches ObjectStore.Get<Aggregate<object>>(30, false).
            if (attrs.Contains("BendingParameters")) BendingParameters = row.Field<long?>("BendingParameters");
            if (BendingParameters.HasValue) this.aggBendingParameters = ObjectStore.Get<Aggregate<object>>((long)BendingParameters, false);
         }
    }
}
