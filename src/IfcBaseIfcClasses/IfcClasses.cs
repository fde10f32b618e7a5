/*
 * Maps a series of IFC entity types onto rows of a DataTable-backed object store, one class per
 * entity, each extending its supertype. Scalar attributes such as labels, flags, measures and
 * predefined types are read from and written to the inherited Attributes dictionary. Links to
 * other entities are kept as object ids (Unknown), as objects fetched while loading, or as
 * aggregates, and are resolved through ObjectStore on each get. Each LoadValues override first
 * runs the supertype's LoadValues, then copies this class's id columns into private fields.
 * Getters for linked values call EnsureLoaded before they read those fields, and setters write
 * through ObjectStore before they update the field.
 */
using System;
using System.Data;
using Ifc.Base;
namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Has a single attribute: an aggregate of select-typed members that is fetched from
    /// ObjectStore when the row is loaded, not stored as a bare id.
    /// </summary>
    public class IfcGeometricSet : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// Stays null until LoadValues finds a non-null Elements id or the setter runs; in that
        /// state the getter returns null without calling ObjectStore.
        /// </summary>
        private Aggregate<IfcGeometricSetSelect> aggElements;
        public Aggregate<IfcGeometricSetSelect> Elements
        {
            // The result is whatever ObjectStore.Get returns for the cached aggregate, passed as
            // an IInstance, so callers see the store's view rather than only the private field.
            get { EnsureLoaded(); return aggElements == null ? (null) : (ObjectStore.Get<Aggregate<IfcGeometricSetSelect>>((IInstance)aggElements)); }
            // ObjectStore is updated first; if that call throws, the assignment below never runs
            // and the cached field keeps its previous aggregate.
            set { ObjectStore.SetAggregateAttribute<IfcGeometricSetSelect>(this, "Elements", value); aggElements = value; }
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? val_0;
            val_0 = null;
            // The Contains check is needed because DataRow.Field on an absent column throws
            // ArgumentException, while a DBNull cell simply yields null. Both cases leave val_0
            // null.
            if (columns.Contains("Elements")) { val_0 = row.Field<long?>("Elements"); }
            // A non-null id such as 42 becomes ObjectStore.Get(42, false, null). A null id leaves
            // any earlier aggregate in the field untouched, so the field is not cleared.
            if (val_0 != null) { aggElements = ObjectStore.Get<Aggregate<IfcGeometricSetSelect>>(val_0.Value, false, (DataRow)null); }
        }

        public IfcGeometricSet()
        {
        }
    }
    /// <summary>
    /// Adds no attributes of its own; all state and loading come from the IfcGeotechnicalAssembly
    /// chain.
    /// </summary>
    public class IfcGeomodel : IfcGeotechnicalAssembly
    {
        public IfcGeomodel()
        {
        }
    }
    public class IfcGeoslice : IfcGeotechnicalAssembly
    {
        public IfcGeoslice()
        {
        }
    }
    /// <summary>
    /// The protected constructor means instances exist only as concrete subclasses, such as
    /// IfcGeomodel and IfcGeoslice in this file.
    /// </summary>
    public abstract class IfcGeotechnicalAssembly : IfcGeotechnicalElement
    {
        protected IfcGeotechnicalAssembly()
        {
        }
    }
    /// <summary>
    /// Also abstract; IfcGeotechnicalStratum and the assembly classes above derive from it.
    /// </summary>
    public abstract class IfcGeotechnicalElement : IfcElement
    {
        protected IfcGeotechnicalElement()
        {
        }
    }
    public class IfcGeotechnicalStratum : IfcGeotechnicalElement
    {
        /// <summary>
        /// Nullable, so an unset or unrecognised value reads back as null instead of some enum
        /// member.
        /// </summary>
        public IfcGeotechnicalStratumTypeEnum? PredefinedType
        {
            get {
                // The stored value may be the member name as text or an already typed enum value;
                // both forms are handled below.
                var val = base.Attributes["PredefinedType"];
                // Enum.IsDefined with a string compares it exactly, case included, to member
                // names. A lower-case or misspelt name, or numeric text, fails here, is not an
                // enum either, and ends as null.
                if (((val is string) && (!string.IsNullOrEmpty((string)val))) && (Enum.IsDefined(typeof(IfcGeotechnicalStratumTypeEnum), val)))
                {
                    return (IfcGeotechnicalStratumTypeEnum?)Enum.Parse(typeof(IfcGeotechnicalStratumTypeEnum), (string)val);
                }
                
                // Covers values held as the enum itself rather than as text.
                if ((val is IfcGeotechnicalStratumTypeEnum))
                {
                      return (IfcGeotechnicalStratumTypeEnum?)val;
                }
                else
                {
                    return (IfcGeotechnicalStratumTypeEnum?)null;
                }
            }
            set {
                // A null value is passed on to SetAttribute unchanged.
                this.SetAttribute<IfcGeotechnicalStratumTypeEnum?>("PredefinedType", value);
            }
        }

        public IfcGeotechnicalStratum()
        {
        }
    }
    /// <summary>
    /// Both references are stored only as object ids wrapped in Unknown and are resolved against
    /// ObjectStore on every get.
    /// </summary>
    public class IfcGradientCurve : IfcCompositeCurve
    {
        /// <summary>
        /// Holds just the id of the referenced curve; the typed IfcBoundedCurve is fetched in the
        /// getter, not during LoadValues.
        /// </summary>
        private Unknown refBaseCurve;
        private Unknown refEndPoint;
        public IfcBoundedCurve BaseCurve
        {
            get { EnsureLoaded(); return refBaseCurve == null ? (null) : (ObjectStore.Get<IfcBoundedCurve>(refBaseCurve)); }
            // SetInstanceAttribute returns the object id used for the link, and only that id is
            // cached, not the passed object.
            set { long oid = ObjectStore.SetInstanceAttribute<IfcBoundedCurve>(this, "BaseCurve", value); refBaseCurve = new Unknown(oid); }
        }
        public IfcPlacement EndPoint
        {
            get { EnsureLoaded(); return refEndPoint == null ? (null) : (ObjectStore.Get<IfcPlacement>(refEndPoint)); }
            set { long oid = ObjectStore.SetInstanceAttribute<IfcPlacement>(this, "EndPoint", value); refEndPoint = new Unknown(oid); }
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? val;
            val = null;
            // For example, BaseCurve = 17 yields Unknown(17), and a later get calls
            // ObjectStore.Get<IfcBoundedCurve> on it. A missing column or DBNull leaves the field
            // as it was.
            if (columns.Contains("BaseCurve")) { val = row.Field<long?>("BaseCurve"); }
            if (val != null) { refBaseCurve = new Unknown(val.Value); }
            long? val2;
            val2 = null;
            // EndPoint is read the same way, independently of BaseCurve, so either one may be set
            // without the other.
            if (columns.Contains("EndPoint")) { val2 = row.Field<long?>("EndPoint"); }
            if (val2 != null) { refEndPoint = new Unknown(val2.Value); }
        }
        public IfcGradientCurve()
        {
        }
    }
    /// <summary>
    /// Holds three axis aggregates, U, V and W, each loaded and set on its own, plus a nullable
    /// PredefinedType read from Attributes.
    /// </summary>
    public class IfcGrid : IfcPositioningElement
    {
        private Aggregate<IfcGridAxis> aggUAxes;
        private Aggregate<IfcGridAxis> aggVAxes;
        private Aggregate<IfcGridAxis> aggWAxes;
        public IfcGridTypeEnum? PredefinedType
        {
            get {
                // Same rules as the other PredefinedType getters: an exact member name or a typed
                // enum is accepted, and anything else gives null.
                var val = base.Attributes["PredefinedType"];
                if (((val is string) && (!string.IsNullOrEmpty((string)val))) && (Enum.IsDefined(typeof(IfcGridTypeEnum), val)))
                {
                    return (IfcGridTypeEnum?)Enum.Parse(typeof(IfcGridTypeEnum), (string)val);
                }
                
                if ((val is IfcGridTypeEnum))
                {
                      return (IfcGridTypeEnum?)val;
                }
                else
                {
                    return (IfcGridTypeEnum?)null;
                }
            }
            set {
                this.SetAttribute<IfcGridTypeEnum?>("PredefinedType", value);
            }
        }
        public Aggregate<IfcGridAxis> UAxes
        {
            // Each axis getter returns null when its own column was absent or null at load time,
            // whatever the other two hold.
            get { EnsureLoaded(); return aggUAxes == null ? (null) : (ObjectStore.Get<Aggregate<IfcGridAxis>>((IInstance)aggUAxes)); }
            set { ObjectStore.SetAggregateAttribute<IfcGridAxis>(this, "UAxes", value); aggUAxes = value; }
        }
        public Aggregate<IfcGridAxis> VAxes
        {
            get { EnsureLoaded(); return aggVAxes == null ? (null) : (ObjectStore.Get<Aggregate<IfcGridAxis>>((IInstance)aggVAxes)); }
            set { ObjectStore.SetAggregateAttribute<IfcGridAxis>(this, "VAxes", value); aggVAxes = value; }
        }
        public Aggregate<IfcGridAxis> WAxes
        {
            get { EnsureLoaded(); return aggWAxes == null ? (null) : (ObjectStore.Get<Aggregate<IfcGridAxis>>((IInstance)aggWAxes)); }
            set { ObjectStore.SetAggregateAttribute<IfcGridAxis>(this, "WAxes", value); aggWAxes = value; }
        }
        /// <summary>
        /// Three separate column checks. A row with UAxes and VAxes but no WAxes column fills two
        /// fields and leaves aggWAxes null, so WAxes returns null.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? val_0;
            val_0 = null;
            if (columns.Contains("UAxes")) { val_0 = row.Field<long?>("UAxes"); }
            if (val_0 != null) { aggUAxes = ObjectStore.Get<Aggregate<IfcGridAxis>>(val_0.Value, false, (DataRow)null); }
            long? val_1;
            val_1 = null;
            if (columns.Contains("VAxes")) { val_1 = row.Field<long?>("VAxes"); }
            if (val_1 != null) { aggVAxes = ObjectStore.Get<Aggregate<IfcGridAxis>>(val_1.Value, false, (DataRow)null); }
            long? val_2;
            val_2 = null;
            if (columns.Contains("WAxes")) { val_2 = row.Field<long?>("WAxes"); }
            if (val_2 != null) { aggWAxes = ObjectStore.Get<Aggregate<IfcGridAxis>>(val_2.Value, false, (DataRow)null); }
        }

        public IfcGrid()
        {
        }
    }
    /// <summary>
    /// Derives directly from Instance. Tag and sense come from Attributes, the axis curve is held
    /// by id, and four inverse aggregates are read-only and filled only from the row.
    /// </summary>
    public class IfcGridAxis : Instance
    {
        private Unknown refAxisCurve;
        /// <summary>
        /// The inverse fields have no setters; LoadValues is the only code here that assigns them.
        /// </summary>
        private Aggregate<IfcGrid> invAggPartOfW;
        private Aggregate<IfcGrid> invAggPartOfV;
        private Aggregate<IfcGrid> invAggPartOfU;
        private Aggregate<IfcVirtualGridIntersection> invAggHasIntersections;
        public IfcLabel AxisTag
        {
            // The stored value is cast straight to string, so anything other than a string or null
            // throws InvalidCastException.
            get { return (IfcLabel)(string)(Attributes["AxisTag"]); }
            set { this.SetAttribute<string>("AxisTag", (string)value); }
        }
        public IfcBoolean SameSense
        {
            // Unboxing to bool? accepts a boxed bool or null; a value of any other type throws
            // InvalidCastException.
            get { return (IfcBoolean)(bool?)(Attributes["SameSense"]); }
            set { this.SetAttribute<bool?>("SameSense", (bool?)value); }
        }
        public IfcCurve AxisCurve
        {
            get { EnsureLoaded(); return refAxisCurve == null ? (null) : (ObjectStore.Get<IfcCurve>(refAxisCurve)); }
            // Same write path as other id references: ObjectStore records the link, and the
            // returned id is cached as an Unknown.
            set { long oid = ObjectStore.SetInstanceAttribute<IfcCurve>(this, "AxisCurve", value); refAxisCurve = new Unknown(oid); }
        }
        public Aggregate<IfcGrid> PartOfW
        {
            // Read-only. Without a PartOfW column or value in the loaded row this returns null,
            // with no store lookup.
            get { EnsureLoaded(); return invAggPartOfW == null ? (null) : (ObjectStore.Get<Aggregate<IfcGrid>>((IInstance)invAggPartOfW)); }
        }
        public Aggregate<IfcGrid> PartOfV
        {
            get { EnsureLoaded(); return invAggPartOfV == null ? (null) : (ObjectStore.Get<Aggregate<IfcGrid>>((IInstance)invAggPartOfV)); }
        }
        public Aggregate<IfcGrid> PartOfU
        {
            get { EnsureLoaded(); return invAggPartOfU == null ? (null) : (ObjectStore.Get<Aggregate<IfcGrid>>((IInstance)invAggPartOfU)); }
        }
        public Aggregate<IfcVirtualGridIntersection> HasIntersections
        {
            get { EnsureLoaded(); return invAggHasIntersections == null ? (null) : (ObjectStore.Get<Aggregate<IfcVirtualGridIntersection>>((IInstance)invAggHasIntersections)); }
        }
        /// <summary>
        /// Reads five independent id columns. AxisCurve becomes a bare Unknown id, while each
        /// inverse column is fetched at once as an aggregate from ObjectStore.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            DataColumnCollection columns = row.Table.Columns;
            long? val;
            val = null;
            if (columns.Contains("AxisCurve")) { val = row.Field<long?>("AxisCurve"); }
            if (val != null) { refAxisCurve = new Unknown(val.Value); }
            long? val2;
            val2 = null;
            if (columns.Contains("PartOfW")) { val2 = row.Field<long?>("PartOfW"); }
            if (val2 != null) { invAggPartOfW = ObjectStore.Get<Aggregate<IfcGrid>>(val2.Value, false, (DataRow)null); }
            long? val3;
            val3 = null;
            if (columns.Contains("PartOfV")) { val3 = row.Field<long?>("PartOfV"); }
            if (val3 != null) { invAggPartOfV = ObjectStore.Get<Aggregate<IfcGrid>>(val3.Value, false, (DataRow)null); }
            long? val4;
            val4 = null;
            if (columns.Contains("PartOfU")) { val4 = row.Field<long?>("PartOfU"); }
            if (val4 != null) { invAggPartOfU = ObjectStore.Get<Aggregate<IfcGrid>>(val4.Value, false, (DataRow)null); }
            long? val5;
            val5 = null;
            if (columns.Contains("HasIntersections")) { val5 = row.Field<long?>("HasIntersections"); }
            if (val5 != null) { invAggHasIntersections = ObjectStore.Get<Aggregate<IfcVirtualGridIntersection>>(val5.Value, false, (DataRow)null); }
        }

        public IfcGridAxis()
        {
        }
    }
    /// <summary>
    /// Uses two reference styles: the grid intersection is fetched as a typed object during
    /// LoadValues, while the direction is kept as an id until it is read.
    /// </summary>
    public class IfcGridPlacement : IfcObjectPlacement
    {
        /// <summary>
        /// Holds the fetched object itself, which the getter passes back to ObjectStore.Get as an
        /// IInstance.
        /// </summary>
        private IfcVirtualGridIntersection refPlacementLocation;
        /// <summary>
        /// Typed as IInstance so it can hold either an Unknown id from LoadValues or the select
        /// value given to the setter.
        /// </summary>
        private IInstance refPlacementRefDirection;
        public IfcVirtualGridIntersection PlacementLocation
        {
            get { EnsureLoaded(); return refPlacementLocation == null ? (null) : (ObjectStore.Get<IfcVirtualGridIntersection>((IInstance)refPlacementLocation)); }
            set { ObjectStore.SetInstanceAttribute<IfcVirtualGridIntersection>(this, "PlacementLocation", value); refPlacementLocation = value; }
        }
        public IfcGridPlacementDirectionSelect PlacementRefDirection
        {
            // The non-generic ObjectStore.Get result is cast to the select interface; an object
            // that does not implement it throws InvalidCastException.
            get { EnsureLoaded(); return refPlacementRefDirection == null ? (null) : ((IfcGridPlacementDirectionSelect)(ObjectStore.Get(refPlacementRefDirection))); }
            // The select value is cast to Instance for ObjectStore, so an implementation that is
            // not an Instance throws here before the field is updated.
            set { ObjectStore.SetInstanceAttribute(this, "PlacementRefDirection", (Instance)value); refPlacementRefDirection = value; }
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? val_0;
            val_0 = null;
            if (columns.Contains("PlacementLocation")) { val_0 = row.Field<long?>("PlacementLocation"); }
            // Fetched at load time, unlike PlacementRefDirection below, which stays an Unknown id
            // until its getter runs.
            if (val_0 != null) { refPlacementLocation = ObjectStore.Get<IfcVirtualGridIntersection>(val_0.Value, false, (DataRow)null); }
            long? val_4;
            val_4 = null;
            if (columns.Contains("PlacementRefDirection")) { val_4 = row.Field<long?>("PlacementRefDirection"); }
            if (val_4 != null) { refPlacementRefDirection = new Unknown(val_4.Value); }
        }
        public IfcGridPlacement()
        {
        }
    }
    /// <summary>
    /// Implements IfcSpatialReferenceSelect, so a group can be used where that select type is
    /// expected. Its two relation aggregates are read-only and come only from the row.
    /// </summary>
    public class IfcGroup : IfcObject, IfcSpatialReferenceSelect
    {
        private Aggregate<IfcRelAssignsToGroup> invAggIsGroupedBy;
        private Aggregate<IfcRelReferencedInSpatialStructure> invAggReferencedInStructures;
        public Aggregate<IfcRelAssignsToGroup> IsGroupedBy
        {
            get { EnsureLoaded(); return invAggIsGroupedBy == null ? (null) : (ObjectStore.Get<Aggregate<IfcRelAssignsToGroup>>((IInstance)invAggIsGroupedBy)); }
        }
        public Aggregate<IfcRelReferencedInSpatialStructure> ReferencedInStructures
        {
            get { EnsureLoaded(); return invAggReferencedInStructures == null ? (null) : (ObjectStore.Get<Aggregate<IfcRelReferencedInSpatialStructure>>((IInstance)invAggReferencedInStructures)); }
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? val_0;
            val_0 = null;
            // Both inverse columns follow the same rule: absent or null leaves the field null, and
            // a non-null id is fetched as an aggregate right away.
            if (columns.Contains("IsGroupedBy")) { val_0 = row.Field<long?>("IsGroupedBy"); }
            if (val_0 != null) { invAggIsGroupedBy = ObjectStore.Get<Aggregate<IfcRelAssignsToGroup>>(val_0.Value, false, (DataRow)null); }
            long? val_4;
            val_4 = null;
            if (columns.Contains("ReferencedInStructures")) { val_4 = row.Field<long?>("ReferencedInStructures"); }
            if (val_4 != null) { invAggReferencedInStructures = ObjectStore.Get<Aggregate<IfcRelReferencedInSpatialStructure>>(val_4.Value, false, (DataRow)null); }
        }

        public IfcGroup()
        {
        }
    }
    /// <summary>
    /// Also implements IfcBooleanOperand. It pairs a flag from Attributes with a surface held by
    /// id.
    /// </summary>
    public class IfcHalfSpaceSolid : IfcGeometricRepresentationItem, IfcBooleanOperand
    {
        private Unknown refBaseSurface;
        public IfcBoolean AgreementFlag
        {
            // A boxed bool or null unboxes to bool?; other stored types throw
            // InvalidCastException.
            get { return (IfcBoolean)(bool?)(Attributes["AgreementFlag"]); }
            set { this.SetAttribute<bool?>("AgreementFlag", (bool?)value); }
        }
        public IfcSurface BaseSurface
        {
            get { EnsureLoaded(); return refBaseSurface == null ? (null) : (ObjectStore.Get<IfcSurface>(refBaseSurface)); }
            set { long oid = ObjectStore.SetInstanceAttribute<IfcSurface>(this, "BaseSurface", value); refBaseSurface = new Unknown(oid); }
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? val;
            val = null;
            // A BaseSurface id such as 9 becomes Unknown(9); the IfcSurface object is fetched only
            // when BaseSurface is read.
            if (columns.Contains("BaseSurface")) { val = row.Field<long?>("BaseSurface"); }
            if (val != null) { refBaseSurface = new Unknown(val.Value); }
        }
        public IfcHalfSpaceSolid()
        {
        }
    }
    public class IfcHeatExchanger : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Occurrence version of the type: the result is nullable and gives null when nothing valid
        /// is stored.
        /// </summary>
        public IfcHeatExchangerTypeEnum? PredefinedType
        {
            get {
                var val = base.Attributes["PredefinedType"];
                if (((val is string) && (!string.IsNullOrEmpty((string)val))) && (Enum.IsDefined(typeof(IfcHeatExchangerTypeEnum), val)))
                {
                    return (IfcHeatExchangerTypeEnum?)Enum.Parse(typeof(IfcHeatExchangerTypeEnum), (string)val);
                }
                
                if ((val is IfcHeatExchangerTypeEnum))
                {
                      return (IfcHeatExchangerTypeEnum?)val;
                }
                else
                {
                    return (IfcHeatExchangerTypeEnum?)null;
                }
            }
            set {
                this.SetAttribute<IfcHeatExchangerTypeEnum?>("PredefinedType", value);
            }
        }

        public IfcHeatExchanger()
        {
        }
    }
    public class IfcHeatExchangerType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Non-nullable, unlike the occurrence class, so the getter must always produce an enum
        /// member.
        /// </summary>
        public IfcHeatExchangerTypeEnum PredefinedType
        {
            get {
                var val = base.Attributes["PredefinedType"];
                if (((val is string) && (!string.IsNullOrEmpty((string)val))) && (Enum.IsDefined(typeof(IfcHeatExchangerTypeEnum), val)))
                {
                    return (IfcHeatExchangerTypeEnum)Enum.Parse(typeof(IfcHeatExchangerTypeEnum), (string)val);
                }
                
                if ((val is IfcHeatExchangerTypeEnum))
                {
                      return (IfcHeatExchangerTypeEnum)val;
                }
                
                // A missing, empty, misspelt or otherwise typed value all give PLATE, so callers
                // cannot tell an unset value from an explicit PLATE.
                return IfcHeatExchangerTypeEnum.PLATE;
            }
            set {
                // Stores the non-nullable value, so this setter cannot clear the attribute.
                this.SetAttribute<IfcHeatExchangerTypeEnum>("PredefinedType", value);
            }
        }

        public IfcHeatExchangerType()
        {
        }
    }
    public class IfcHumidifier : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Same parsing as the other nullable PredefinedType getters, with null for anything that
        /// is not a valid member name or enum value.
        /// </summary>
        public IfcHumidifierTypeEnum? PredefinedType
        {
            get {
                var val = base.Attributes["PredefinedType"];
                if (((val is string) && (!string.IsNullOrEmpty((string)val))) && (Enum.IsDefined(typeof(IfcHumidifierTypeEnum), val)))
                {
                    return (IfcHumidifierTypeEnum?)Enum.Parse(typeof(IfcHumidifierTypeEnum), (string)val);
                }
                
                if ((val is IfcHumidifierTypeEnum))
                {
                      return (IfcHumidifierTypeEnum?)val;
                }
                else
                {
                    return (IfcHumidifierTypeEnum?)null;
                }
            }
            set {
                this.SetAttribute<IfcHumidifierTypeEnum?>("PredefinedType", value);
            }
        }

        public IfcHumidifier()
        {
        }
    }
    public class IfcHumidifierType : IfcEnergyConversionDeviceType
    {
        public IfcHumidifierTypeEnum PredefinedType
        {
            get {
                var val = base.Attributes["PredefinedType"];
                if (((val is string) && (!string.IsNullOrEmpty((string)val))) && (Enum.IsDefined(typeof(IfcHumidifierTypeEnum), val)))
                {
                    return (IfcHumidifierTypeEnum)Enum.Parse(typeof(IfcHumidifierTypeEnum), (string)val);
                }
                
                if ((val is IfcHumidifierTypeEnum))
                {
                      return (IfcHumidifierTypeEnum)val;
                }
                
                // The fallback for every unmatched case is ADIABATICAIRWASHER; a stored value that
                // fails both checks never reaches the caller.
                return IfcHumidifierTypeEnum.ADIABATICAIRWASHER;
            }
            set {
                this.SetAttribute<IfcHumidifierTypeEnum>("PredefinedType", value);
            }
        }

        public IfcHumidifierType()
        {
        }
    }
    /// <summary>
    /// Holds seven numeric dimensions, all read from and written to Attributes as double?, with no
    /// link columns and so no LoadValues override.
    /// </summary>
    public class IfcIShapeProfileDef : IfcParameterizedProfileDef
    {
        public IfcPositiveLengthMeasure OverallWidth
        {
            // Each getter unboxes to double? before converting, so a value stored as any other
            // numeric type, such as a boxed int, throws InvalidCastException.
            get { return (IfcPositiveLengthMeasure)(double?)(Attributes["OverallWidth"]); }
            // Nothing here checks that the width is positive; any double, negative ones included,
            // reaches SetAttribute.
            set { this.SetAttribute<double?>("OverallWidth", (double?)value); }
        }
        public IfcPositiveLengthMeasure OverallDepth
        {
            get { return (IfcPositiveLengthMeasure)(double?)(Attributes["OverallDepth"]); }
            set { this.SetAttribute<double?>("OverallDepth", (double?)value); }
        }
        public IfcPositiveLengthMeasure WebThickness
        {
            get { return (IfcPositiveLengthMeasure)(double?)(Attributes["WebThickness"]); }
            set { this.SetAttribute<double?>("WebThickness", (double?)value); }
        }
        public IfcPositiveLengthMeasure FlangeThickness
        {
            get { return (IfcPositiveLengthMeasure)(double?)(Attributes["FlangeThickness"]); }
            set { this.SetAttribute<double?>("FlangeThickness", (double?)value); }
        }
        public IfcNonNegativeLengthMeasure FilletRadius
        {
            // Like the other measures, no range check is applied here before the value is stored.
            get { return (IfcNonNegativeLengthMeasure)(double?)(Attributes["FilletRadius"]); }
            set { this.SetAttribute<double?>("FilletRadius", (double?)value); }
        }
        public IfcNonNegativeLengthMeasure FlangeEdgeRadius
        {
            get { return (IfcNonNegativeLengthMeasure)(double?)(Attributes["FlangeEdgeRadius"]); }
            set { this.SetAttribute<double?>("FlangeEdgeRadius", (double?)value); }
        }
        public IfcPlaneAngleMeasure FlangeSlope
        {
            get { return (IfcPlaneAngleMeasure)(double?)(Attributes["FlangeSlope"]); }
            set { this.SetAttribute<double?>("FlangeSlope", (double?)value); }
        }

        public IfcIShapeProfileDef()
        {
        }
    }
    /// <summary>
    /// Adds no members; everything comes from IfcSurfaceTexture.
    /// </summary>
    public class IfcImageTexture : IfcSurfaceTexture
    {
        public IfcImageTexture()
        {
        }
    }
    public class IfcImpactProtectionDevice : IfcElementComponent
    {
        /// <summary>
        /// The nullable getter gives null when no valid member name or enum value is stored.
        /// </summary>
        public IfcImpactProtectionDeviceTypeEnum? PredefinedType
        {
            get {
                var val = base.Attributes["PredefinedType"];
                if (((val is string) && (!string.IsNullOrEmpty((string)val))) && (Enum.IsDefined(typeof(IfcImpactProtectionDeviceTypeEnum), val)))
                {
                    return (IfcImpactProtectionDeviceTypeEnum?)Enum.Parse(typeof(IfcImpactProtectionDeviceTypeEnum), (string)val);
                }
                
                if ((val is IfcImpactProtectionDeviceTypeEnum))
                {
                      return (IfcImpactProtectionDeviceTypeEnum?)val;
                }
                else
                {
                    return (IfcImpactProtectionDeviceTypeEnum?)null;
                }
            }
            set {
                this.SetAttribute<IfcImpactProtectionDeviceTypeEnum?>("PredefinedType", value);
            }
        }

        public IfcImpactProtectionDevice()
        {
        }
    }
    public class IfcImpactProtectionDeviceType : IfcElementComponentType
    {
        public IfcImpactProtectionDeviceTypeEnum PredefinedType
        {
            get {
                var val = base.Attributes["PredefinedType"];
                if (((val is string) && (!string.IsNullOrEmpty((string)val))) && (Enum.IsDefined(typeof(IfcImpactProtectionDeviceTypeEnum), val)))
                {
                    return (IfcImpactProtectionDeviceTypeEnum)Enum.Parse(typeof(IfcImpactProtectionDeviceTypeEnum), (string)val);
                }
                
                if ((val is IfcImpactProtectionDeviceTypeEnum))
                {
                      return (IfcImpactProtectionDeviceTypeEnum)val;
                }
                
                // BUMPER is returned for every value that is neither a valid member name nor the
                // enum itself.
                return IfcImpactProtectionDeviceTypeEnum.BUMPER;
            }
            set {
                this.SetAttribute<IfcImpactProtectionDeviceTypeEnum>("PredefinedType", value);
            }
        }

        public IfcImpactProtectionDeviceType()
        {
        }
    }
    /// <summary>
    /// Combines all three link styles: MappedTo as an Unknown id, Colours as an object fetched on
    /// load, and ColourIndex as an aggregate. Opacity comes from Attributes.
    /// </summary>
    public class IfcIndexedColourMap : IfcPresentationItem
    {
        private Unknown refMappedTo;
        private IfcColourRgbList refColours;
        private Aggregate<IfcPositiveInteger> aggColourIndex;
        public IfcNormalisedRatioMeasure Opacity
        {
            // Unboxed as double?; nothing in this class keeps the ratio within any range.
            get { return (IfcNormalisedRatioMeasure)(double?)(Attributes["Opacity"]); }
            set { this.SetAttribute<double?>("Opacity", (double?)value); }
        }
        public IfcTessellatedFaceSet MappedTo
        {
            get { EnsureLoaded(); return refMappedTo == null ? (null) : (ObjectStore.Get<IfcTessellatedFaceSet>(refMappedTo)); }
            set { long oid = ObjectStore.SetInstanceAttribute<IfcTessellatedFaceSet>(this, "MappedTo", value); refMappedTo = new Unknown(oid); }
        }
        public IfcColourRgbList Colours
        {
            get { EnsureLoaded(); return refColours == null ? (null) : (ObjectStore.Get<IfcColourRgbList>((IInstance)refColours)); }
            // Caches the object given, not an id, so it matches the fetched object that LoadValues
            // stores.
            set { ObjectStore.SetInstanceAttribute<IfcColourRgbList>(this, "Colours", value); refColours = value; }
        }
        public Aggregate<IfcPositiveInteger> ColourIndex
        {
            get { EnsureLoaded(); return aggColourIndex == null ? (null) : (ObjectStore.Get<Aggregate<IfcPositiveInteger>>((IInstance)aggColourIndex)); }
            set { ObjectStore.SetAggregateAttribute<IfcPositiveInteger>(this, "ColourIndex", value); aggColourIndex = value; }
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? val_0;
            val_0 = null;
            // For example, MappedTo = 5 is kept only as Unknown(5), while a Colours id is fetched
            // from ObjectStore in the next step.
            if (columns.Contains("MappedTo")) { val_0 = row.Field<long?>("MappedTo"); }
            if (val_0 != null) { refMappedTo = new Unknown(val_0.Value); }
            long? val_2;
            val_2 = null;
            if (columns.Contains("Colours")) { val_2 = row.Field<long?>("Colours"); }
            if (val_2 != null) { refColours = ObjectStore.Get<IfcColourRgbList>(val_2.Value, false, (DataRow)null); }
            long? val_6;
            val_6 = null;
            if (columns.Contains("ColourIndex")) { val_6 = row.Field<long?>("ColourIndex"); }
            if (val_6 != null) { aggColourIndex = ObjectStore.Get<Aggregate<IfcPositiveInteger>>(val_6.Value, false, (DataRow)null); }
        }

        public IfcIndexedColourMap()
        {
        }
    }
    /// <summary>
    /// Holds the point list as an id and the segments as an untyped aggregate, plus a SelfIntersect
    /// flag from Attributes.
    /// </summary>
    public class IfcIndexedPolyCurve : IfcBoundedCurve
    {
        private Unknown refPoints;
        /// <summary>
        /// Element type is object, so the aggregate's type gives readers no check on what the
        /// segments hold.
        /// </summary>
        private Aggregate<object> aggSegments;
        public IfcBoolean SelfIntersect
        {
            get { return (IfcBoolean)(bool?)(Attributes["SelfIntersect"]); }
            set { this.SetAttribute<bool?>("SelfIntersect", (bool?)value); }
        }
        public IfcCartesianPointList Points
        {
            get { EnsureLoaded(); return refPoints == null ? (null) : (ObjectStore.Get<IfcCartesianPointList>(refPoints)); }
            set { long oid = ObjectStore.SetInstanceAttribute<IfcCartesianPointList>(this, "Points", value); refPoints = new Unknown(oid); }
        }
        /// <summary>
        /// Callers must inspect each element's runtime type themselves.
        /// </summary>
        public Aggregate<object> Segments
        {
            get { EnsureLoaded(); return aggSegments == null ? (null) : (ObjectStore.Get<Aggregate<object>>((IInstance)aggSegments)); }
            set { ObjectStore.SetAggregateAttribute<object>(this, "Segments", value); aggSegments = value; }
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? val_0;
            val_0 = null;
            if (columns.Contains("Points")) { val_0 = row.Field<long?>("Points"); }
            // Points is kept as a bare id and resolved on each get; Segments below is fetched as
            // an aggregate at load time.
            if (val_0 != null) { refPoints = new Unknown(val_0.Value); }
            long? val_2;
            val_2 = null;
            if (columns.Contains("Segments")) { val_2 = row.Field<long?>("Segments"); }
            if (val_2 != null) { aggSegments = ObjectStore.Get<Aggregate<object>>(val_2.Value, false, (DataRow)null); }
        }

        public IfcIndexedPolyCurve()
        {
        }
    }

}
