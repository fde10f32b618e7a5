/*
 * Wraps stored IFC entities in typed classes that expose each schema attribute as a property.
 * Plain values are kept in the inherited Attributes store: getters cast them to the IFC value
 * type, and setters write through SetAttribute. References to other entities and aggregates are
 * held in internal ref and agg fields. LoadValues fills those fields from a DataRow, and getters
 * call EnsureLoaded before resolving a field through ObjectStore. Most LoadValues overrides call
 * base.LoadValues first, so inherited references are read from the same row before a class reads
 * its own columns. Enum attributes can be stored either as member names or as typed values.
 */
using System;
using System.Collections.Generic;
using System.Data;


#pragma warning disable CS0612 // this is here just to avoid constant warnings about obsolete types
namespace Ifc.Base.IfcClasses
{	
	
	/// <summary>
	/// Adds schedule, actual and remaining work figures to the scheduling-time attributes inherited
	/// from IfcSchedulingTime. Every property passes straight through to Attributes, so this class
	/// needs no reference fields and no LoadValues override.
	/// </summary>
	[ClassInfo("IfcResourceTime", "IFC_IfcResourceTime")]
	public class IfcResourceTime : IfcSchedulingTime
	{	
		
		public IfcDuration ScheduleWork
		{
			// The explicit (string) cast throws InvalidCastException if the stored object is
			// anything other than a string or null. A null passes through unchanged to the
			// IfcDuration conversion. Every string-backed property in these classes follows this
			// pattern.
			get { return (IfcDuration) ((string)Attributes["ScheduleWork"]); }
			set { SetAttribute("ScheduleWork", (string)value); }
		}
		
		public IfcPositiveRatioMeasure ScheduleUsage
		{
			// Unboxing to double? gives null for a missing value and the number for a boxed
			// double. A boxed int or float throws InvalidCastException, so writers must store
			// doubles for every measure read this way.
			get { return (IfcPositiveRatioMeasure) ((double?)Attributes["ScheduleUsage"]); }
			set { SetAttribute("ScheduleUsage", (double?)value); }
		}
		public IfcDateTime ScheduleStart
		{
			get { return (IfcDateTime) ((string)Attributes["ScheduleStart"]); }
			set { SetAttribute("ScheduleStart", (string)value); }
		}
		public IfcDateTime ScheduleFinish
		{
			get { return (IfcDateTime) ((string)Attributes["ScheduleFinish"]); }
			set { SetAttribute("ScheduleFinish", (string)value); }
		}
		public IfcLabel ScheduleContour
		{
			get { return (IfcLabel) ((string)Attributes["ScheduleContour"]); }
			set { SetAttribute("ScheduleContour", (string)value); }
		}
		public IfcDuration LevelingDelay
		{
			get { return (IfcDuration) ((string)Attributes["LevelingDelay"]); }
			set { SetAttribute("LevelingDelay", (string)value); }
		}
		
		public IfcBoolean IsOverAllocated
		{
			// The value is read as bool?, so an unset attribute reaches the IfcBoolean conversion
			// as null rather than false.
			get { return (IfcBoolean) ((bool?)Attributes["IsOverAllocated"]); }
			set { SetAttribute("IsOverAllocated", (bool?)value); }
		}
		public IfcDateTime StatusTime
		{
			get { return (IfcDateTime) ((string)Attributes["StatusTime"]); }
			set { SetAttribute("StatusTime", (string)value); }
		}
		public IfcDuration ActualWork
		{
			get { return (IfcDuration) ((string)Attributes["ActualWork"]); }
			set { SetAttribute("ActualWork", (string)value); }
		}
		
		public IfcPositiveRatioMeasure ActualUsage
		{
			get { return (IfcPositiveRatioMeasure) ((double?)Attributes["ActualUsage"]); }
			set { SetAttribute("ActualUsage", (double?)value); }
		}
		
		public IfcDateTime ActualStart
		{
			get { return (IfcDateTime) ((string)Attributes["ActualStart"]); }
			set { SetAttribute("ActualStart", (string)value); }
		}
		
		public IfcDateTime ActualFinish
		{
			get { return (IfcDateTime) ((string)Attributes["ActualFinish"]); }
			set { SetAttribute("ActualFinish", (string)value); }
		}
		
		public IfcDuration RemainingWork
		{
			get { return (IfcDuration) ((string)Attributes["RemainingWork"]); }
			set { SetAttribute("RemainingWork", (string)value); }
		}
		
		public IfcPositiveRatioMeasure RemainingUsage
		{
			get { return (IfcPositiveRatioMeasure) ((double?)Attributes["RemainingUsage"]); }
			set { SetAttribute("RemainingUsage", (double?)value); }
		}
		
		public IfcPositiveRatioMeasure Completion
		{
			get { return (IfcPositiveRatioMeasure) ((double?)Attributes["Completion"]); }
			set { SetAttribute("Completion", (double?)value); }
		}
		
	}
	
	/// <summary>
	/// Adds a rotation angle and an axis reference to the inherited swept-area solid. The axis is a
	/// typed reference that is resolved to an object while the row is loaded.
	/// </summary>
	[ClassInfo("IfcRevolvedAreaSolid", "IFC_IfcRevolvedAreaSolid")]
	public class IfcRevolvedAreaSolid : IfcSweptAreaSolid
	{
		/// <summary>
		/// Holds the axis object assigned by LoadValues or by the setter. When it is null, the Axis
		/// getter returns null without consulting ObjectStore.
		/// </summary>
		internal IfcAxis1Placement refAxis;
		
		public IfcPlaneAngleMeasure Angle
		{
			get { return (IfcPlaneAngleMeasure) ((double?)Attributes["Angle"]); }
			set { SetAttribute("Angle", (double?)value); }
		}
		
		public IfcAxis1Placement Axis
		{
			// EnsureLoaded runs first so refAxis has been filled from the data row before it is
			// tested. The stored object is then passed back through ObjectStore.Get instead of
			// being returned directly.
			get { EnsureLoaded(); return refAxis == null ? null : ObjectStore.Get<IfcAxis1Placement>(refAxis); }
			// The store is updated before the local field, so if SetInstanceAttribute throws,
			// refAxis keeps its previous value.
			set { ObjectStore.SetInstanceAttribute(this, "Axis", value); this.refAxis = value; }
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? id;
			id = null;
			// The column check matters because indexing a DataRow by a column name it lacks throws
			// ArgumentException. A table without an Axis column simply leaves the field as it was.
			if (cols.Contains("Axis"))
			{
                // Field<long?> maps DBNull to null, so a null cell behaves like a missing column:
                // refAxis is left unchanged, not cleared.
                id = row.Field<long?>("Axis");
			};
			if (id != null)
			{
				// The id is resolved to an object here, at load time, unlike the Unknown-backed
				// references further down.
				refAxis = ObjectStore.Get<IfcAxis1Placement>((long)id);
			}
		}
	}
	
	/// <summary>
	/// Adds a profile for the end of the revolution. Unlike Axis, this reference is kept only as an
	/// id wrapped in Unknown and is looked up when the getter runs.
	/// </summary>
	[ClassInfo("IfcRevolvedAreaSolidTapered", "IFC_IfcRevolvedAreaSolidTapered")]
	public class IfcRevolvedAreaSolidTapered : IfcRevolvedAreaSolid
	{
		/// <summary>
		/// Holds the end profile's id, not the profile itself. The getter hands this wrapper to
		/// ObjectStore.Get to obtain an IfcProfileDef.
		/// </summary>
		internal Unknown refEndSweptArea;
		
		public IfcProfileDef EndSweptArea
		{
			get { EnsureLoaded(); return refEndSweptArea == null ? null : ObjectStore.Get<IfcProfileDef>(refEndSweptArea); }
			// The field keeps the id that SetInstanceAttribute returns, not the object passed in.
			// A new Unknown is built even when value is null, so after any assignment the getter
			// no longer short-circuits to null and always asks ObjectStore.
			set { long _id = ObjectStore.SetInstanceAttribute(this, "EndSweptArea", value); this.refEndSweptArea = new Unknown(_id); 
}
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? id;
			id = null;
			if (cols.Contains("EndSweptArea"))
			{
                id = row.Field<long?>("EndSweptArea");
			};
			if (id != null)
			{
				// Only the raw id is wrapped here; loading performs no ObjectStore lookup for this
				// reference.
				refEndSweptArea = new Unknown((long)id);
			}
		}
	}
	
	/// <summary>
	/// This cone and the cylinder below only hold values: both dimensions live in Attributes and
	/// involve no reference loading.
	/// </summary>
	[ClassInfo("IfcRightCircularCone", "IFC_IfcRightCircularCone")]
	public class IfcRightCircularCone : IfcCsgPrimitive3D
	{	
		public IfcPositiveLengthMeasure Height
		{
			get { return (IfcPositiveLengthMeasure) ((double?)Attributes["Height"]); }
			set { SetAttribute("Height", (double?)value); }
		}
		public IfcPositiveLengthMeasure BottomRadius
		{
			get { return (IfcPositiveLengthMeasure) ((double?)Attributes["BottomRadius"]); }
			set { SetAttribute("BottomRadius", (double?)value); }
		}
	}
	
	[ClassInfo("IfcRightCircularCylinder", "IFC_IfcRightCircularCylinder")]
	public class IfcRightCircularCylinder : IfcCsgPrimitive3D
	{	
		public IfcPositiveLengthMeasure Height
		{
			get { return (IfcPositiveLengthMeasure) ((double?)Attributes["Height"]); }
			set { SetAttribute("Height", (double?)value); }
		}
		public IfcPositiveLengthMeasure Radius
		{
			get { return (IfcPositiveLengthMeasure) ((double?)Attributes["Radius"]); }
			set { SetAttribute("Radius", (double?)value); }
		}
	}
	
	[ClassInfo("IfcRigidOperation", "IFC_IfcRigidOperation")]
	public class IfcRigidOperation : IfcCoordinateOperation
	{
		
		/// <summary>
		/// Both coordinates are typed as object and returned exactly as stored, with no cast, so
		/// callers must check the runtime type. Height is the only attribute here converted to a
		/// measure.
		/// </summary>
		public object FirstCoordinate
		{
			get { return Attributes["FirstCoordinate"]; }
			set { SetAttribute("FirstCoordinate", value); }
		}
		
		public object SecondCoordinate
		{
			get { return Attributes["SecondCoordinate"]; }
			set { SetAttribute("SecondCoordinate", value); }
		}
		
		public IfcLengthMeasure Height
		{
			get { return (IfcLengthMeasure) ((double?)Attributes["Height"]); }
			set { SetAttribute("Height", (double?)value); }
		}
		
	}
	
	[ClassInfo("IfcRoad", "IFC_IfcRoad")]
	public class IfcRoad : IfcFacility
	{
		public IfcRoadTypeEnum? PredefinedType
		{
			// A string is parsed only when it is non-empty and exactly matches a defined member
			// name, since Enum.IsDefined with a string is case-sensitive. A value already stored
			// as the enum is returned as is. Anything else, including null or an unmatched string,
			// gives null.
			get { object v = Attributes["PredefinedType"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcRoadTypeEnum), v) ? (IfcRoadTypeEnum?)Enum.Parse(typeof(IfcRoadTypeEnum), (string)v) : v is IfcRoadTypeEnum ? (IfcRoadTypeEnum?)v : null; }
			// The setter stores the nullable enum itself, not its name, so on the next read the
			// getter returns it through its second branch.
			set { SetAttribute("PredefinedType", value); }
		}
	}
	
	[ClassInfo("IfcRoadPart", "IFC_IfcRoadPart")]
	public class IfcRoadPart : IfcFacilityPart
	{
		public IfcRoadPartTypeEnum? PredefinedType
		{
			get { object v = Attributes["PredefinedType"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcRoadPartTypeEnum), v) ? (IfcRoadPartTypeEnum?)Enum.Parse(typeof(IfcRoadPartTypeEnum), (string)v) : v is IfcRoadPartTypeEnum ? (IfcRoadPartTypeEnum?)v : null; }
			set { SetAttribute("PredefinedType", value); }
		}
	}
	
	[ClassInfo("IfcRoof", "IFC_IfcRoof")]
	public class IfcRoof : IfcBuiltElement
	{
		public IfcRoofTypeEnum? PredefinedType
		{
			get { object v = Attributes["PredefinedType"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcRoofTypeEnum), v) ? (IfcRoofTypeEnum?)Enum.Parse(typeof(IfcRoofTypeEnum), (string)v) : v is IfcRoofTypeEnum ? (IfcRoofTypeEnum?)v : null; }
			set { SetAttribute("PredefinedType", value); }
		}
	}
	
	[ClassInfo("IfcRoofType", "IFC_IfcRoofType")]
	public class IfcRoofType : IfcBuiltElementType
	{
		public IfcRoofTypeEnum PredefinedType
		{
			// Unlike the nullable variants above, this getter cannot return null. A stored null,
			// empty string or unmatched name reads back as BARREL_ROOF, so callers cannot tell an
			// unset type from one explicitly set to that member.
			get { object v = Attributes["PredefinedType"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcRoofTypeEnum), v) ? (IfcRoofTypeEnum)Enum.Parse(typeof(IfcRoofTypeEnum), (string)v) : v is IfcRoofTypeEnum ? (IfcRoofTypeEnum)v : IfcRoofTypeEnum.BARREL_ROOF; }
			set { SetAttribute("PredefinedType", value); }
		}
	}
	
	
	// Abstract type
	[ClassInfo("IfcRoot", "IFC_IfcRoot")]
	public abstract class IfcRoot : Instance
	{	
		
		public IfcGloballyUniqueId GlobalId
		{
			// GlobalId is stored as a plain string and converted to IfcGloballyUniqueId on read.
			// Nothing here checks its format or uniqueness.
			get { return (IfcGloballyUniqueId) ((string)Attributes["GlobalId"]); }
			set { SetAttribute("GlobalId", (string)value); }
		}
		
		public IfcLabel Name
		{
			get { return (IfcLabel) ((string)Attributes["Name"]); }
			set { SetAttribute("Name", (string)value); }
		}
		
		public IfcText Description
		{
			get { return (IfcText) ((string)Attributes["Description"]); }
			set { SetAttribute("Description", (string)value); }
		}
		
		/// <summary>
		/// Holds the owner-history object resolved by LoadValues when the row has a non-null
		/// OwnerHistory cell, or the object last assigned through the setter.
		/// </summary>
		internal IfcOwnerHistory refOwnerHistory;
		public IfcOwnerHistory OwnerHistory
		{
			get { EnsureLoaded(); return refOwnerHistory == null ? null : ObjectStore.Get<IfcOwnerHistory>(refOwnerHistory); }
			set { ObjectStore.SetInstanceAttribute(this, "OwnerHistory", value); this.refOwnerHistory = value; }
		}
		/// <summary>
		/// Delegates entirely to ObjectStore with this instance. Nothing is cached here, so each
		/// call asks the store again.
		/// </summary>
		public List<IExProperty> GetAllProperties()
		{
			return ObjectStore.GetAllProperties(this);
		}
		/// <summary>
		/// Reads only the OwnerHistory column. GlobalId, Name and Description come from the
		/// Attributes store instead.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? id;
			id = null;
			if (cols.Contains("OwnerHistory"))
			{
                id = row.Field<long?>("OwnerHistory");
			};
			if (id != null)
			{
				refOwnerHistory = ObjectStore.Get<IfcOwnerHistory>((long)id);
			}
		}
		
	}
	
	/// <summary>
	/// Adds only a corner rounding radius to the inherited rectangle profile.
	/// </summary>
	[ClassInfo("IfcRoundedRectangleProfileDef", "IFC_IfcRoundedRectangleProfileDef")]
	public class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef
	{
		
		
		public IfcPositiveLengthMeasure RoundingRadius
		{
			get { return (IfcPositiveLengthMeasure) ((double?)Attributes["RoundingRadius"]); }
			set { SetAttribute("RoundingRadius", (double?)value); }
		}
		
	}
	
	[ClassInfo("IfcSIUnit", "IFC_IfcSIUnit")]
	public class IfcSIUnit : IfcNamedUnit
	{
		public IfcSIPrefix? Prefix
		{
			// The prefix is optional, so an unset or unmatched value reads back as null, not as a
			// default member.
			get { object v = Attributes["Prefix"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcSIPrefix), v) ? (IfcSIPrefix?)Enum.Parse(typeof(IfcSIPrefix), (string)v) : v is IfcSIPrefix ? (IfcSIPrefix?)v : null; }
			set { SetAttribute("Prefix", value); }
		}
		
		public IfcSIUnitName Name
		{
			// The unit name is not nullable. An unset, empty or unmatched value reads back as
			// AMPERE, indistinguishable from an explicit AMPERE.
			get { object v = Attributes["Name"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcSIUnitName), v) ? (IfcSIUnitName)Enum.Parse(typeof(IfcSIUnitName), (string)v) : v is IfcSIUnitName ? (IfcSIUnitName)v : IfcSIUnitName.AMPERE; }
			set { SetAttribute("Name", value); }
		}
	}
	
	[ClassInfo("IfcSanitaryTerminal", "IFC_IfcSanitaryTerminal")]
	public class IfcSanitaryTerminal : IfcFlowTerminal
	{
		public IfcSanitaryTerminalTypeEnum? PredefinedType
		{
			get { object v = Attributes["PredefinedType"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcSanitaryTerminalTypeEnum), v) ? (IfcSanitaryTerminalTypeEnum?)Enum.Parse(typeof(IfcSanitaryTerminalTypeEnum), (string)v) : v is IfcSanitaryTerminalTypeEnum ? (IfcSanitaryTerminalTypeEnum?)v : null; }
			set { SetAttribute("PredefinedType", value); }
		}
	}
	
	[ClassInfo("IfcSanitaryTerminalType", "IFC_IfcSanitaryTerminalType")]
	public class IfcSanitaryTerminalType : IfcFlowTerminalType
	{
		public IfcSanitaryTerminalTypeEnum PredefinedType
		{
			// As with the other non-nullable enum getters, BATH is returned whenever the stored
			// value cannot be matched, including when it is null.
			get { object v = Attributes["PredefinedType"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcSanitaryTerminalTypeEnum), v) ? (IfcSanitaryTerminalTypeEnum)Enum.Parse(typeof(IfcSanitaryTerminalTypeEnum), (string)v) : v is IfcSanitaryTerminalTypeEnum ? (IfcSanitaryTerminalTypeEnum)v : IfcSanitaryTerminalTypeEnum.BATH; }
			set { SetAttribute("PredefinedType", value); }
		}
	}
	
	
	// Abstract type
	[ClassInfo("IfcSchedulingTime", "IFC_IfcSchedulingTime")]
	public abstract class IfcSchedulingTime : Instance
	{	
		
		/// <summary>
		/// These attributes, inherited by IfcResourceTime above, come from this abstract base,
		/// which has no reference fields and no LoadValues override.
		/// </summary>
		public IfcLabel Name
		{
			get { return (IfcLabel) ((string)Attributes["Name"]); }
			set { SetAttribute("Name", (string)value); }
		}
		
		public IfcDataOriginEnum? DataOrigin
		{
			get { object v = Attributes["DataOrigin"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcDataOriginEnum), v) ? (IfcDataOriginEnum?)Enum.Parse(typeof(IfcDataOriginEnum), (string)v) : v is IfcDataOriginEnum ? (IfcDataOriginEnum?)v : null; }
			set { SetAttribute("DataOrigin", value); }
		}
		
		public IfcLabel UserDefinedDataOrigin
		{
			// This is a separate attribute; nothing here ties its content to the value of
			// DataOrigin.
			get { return (IfcLabel) ((string)Attributes["UserDefinedDataOrigin"]); }
			set { SetAttribute("UserDefinedDataOrigin", (string)value); }
		}
		
	}
	
	/// <summary>
	/// Declares no attributes of its own and inherits everything from IfcSurfaceCurve; its
	/// ClassInfo attribute still gives it its own type mapping.
	/// </summary>
	[ClassInfo("IfcSeamCurve", "IFC_IfcSeamCurve")]
	public class IfcSeamCurve : IfcSurfaceCurve
	{
	}
	
	[ClassInfo("IfcSecondOrderPolynomialSpiral", "IFC_IfcSecondOrderPolynomialSpiral")]
	public class IfcSecondOrderPolynomialSpiral : IfcSpiral
	{	
		
		/// <summary>
		/// Each of the three coefficients is stored independently, so any one of them can read back
		/// as null before its measure conversion while the others are set.
		/// </summary>
		public IfcLengthMeasure QuadraticTerm
		{
			get { return (IfcLengthMeasure) ((double?)Attributes["QuadraticTerm"]); }
			set { SetAttribute("QuadraticTerm", (double?)value); }
		}
		
		public IfcLengthMeasure LinearTerm
		{
			get { return (IfcLengthMeasure) ((double?)Attributes["LinearTerm"]); }
			set { SetAttribute("LinearTerm", (double?)value); }
		}
		
		public IfcLengthMeasure ConstantTerm
		{
			get { return (IfcLengthMeasure) ((double?)Attributes["ConstantTerm"]); }
			set { SetAttribute("ConstantTerm", (double?)value); }
		}
		
	}
	
	[ClassInfo("IfcSectionProperties", "IFC_IfcSectionProperties")]
	public class IfcSectionProperties : IfcPreDefinedProperties
	{
		/// <summary>
		/// Both profile references are kept as id wrappers and resolved only when StartProfile or
		/// EndProfile is read.
		/// </summary>
		internal Unknown refStartProfile;
		internal Unknown refEndProfile;
		public IfcSectionTypeEnum SectionType
		{
			// Unset or unmatched section types read back as TAPERED.
			get { object v = Attributes["SectionType"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcSectionTypeEnum), v) ? (IfcSectionTypeEnum)Enum.Parse(typeof(IfcSectionTypeEnum), (string)v) : v is IfcSectionTypeEnum ? (IfcSectionTypeEnum)v : IfcSectionTypeEnum.TAPERED; }
			set { SetAttribute("SectionType", value); }
		}
		
		public IfcProfileDef StartProfile
		{
			get { EnsureLoaded(); return refStartProfile == null ? null : ObjectStore.Get<IfcProfileDef>(refStartProfile); }
			set { long _id = ObjectStore.SetInstanceAttribute(this, "StartProfile", value); this.refStartProfile = new Unknown(_id); 
}
		}
		
		public IfcProfileDef EndProfile
		{
			get { EnsureLoaded(); return refEndProfile == null ? null : ObjectStore.Get<IfcProfileDef>(refEndProfile); }
			set { long _id = ObjectStore.SetInstanceAttribute(this, "EndProfile", value); this.refEndProfile = new Unknown(_id); 
}
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? id;
			id = null;
			if (cols.Contains("StartProfile"))
			{
                id = row.Field<long?>("StartProfile");
			};
			if (id != null)
			{
				refStartProfile = new Unknown((long)id);
			}
			// Resetting id is required here. Without it, a table with a StartProfile column but no
			// EndProfile column would reuse the start profile's id and assign it to refEndProfile.
			id = null;
			if (cols.Contains("EndProfile"))
			{
                id = row.Field<long?>("EndProfile");
			};
			if (id != null)
			{
				refEndProfile = new Unknown((long)id);
			}
		}
	}
	
	[ClassInfo("IfcSectionReinforcementProperties", "IFC_IfcSectionReinforcementProperties")]
	public class IfcSectionReinforcementProperties : IfcPreDefinedProperties
	{
		/// <summary>
		/// Unlike the profile ids in IfcSectionProperties, the section definition and the aggregate
		/// below are resolved to objects during LoadValues.
		/// </summary>
		internal IfcSectionProperties refSectionDefinition;
		internal Aggregate<IfcReinforcementBarProperties> aggCrossSectionReinforcementDefinitions;
		
		public IfcLengthMeasure LongitudinalStartPosition
		{
			get { return (IfcLengthMeasure) ((double?)Attributes["LongitudinalStartPosition"]); }
			set { SetAttribute("LongitudinalStartPosition", (double?)value); }
		}
		
		public IfcLengthMeasure LongitudinalEndPosition
		{
			get { return (IfcLengthMeasure) ((double?)Attributes["LongitudinalEndPosition"]); }
			set { SetAttribute("LongitudinalEndPosition", (double?)value); }
		}
		
		public IfcLengthMeasure TransversePosition
		{
			get { return (IfcLengthMeasure) ((double?)Attributes["TransversePosition"]); }
			set { SetAttribute("TransversePosition", (double?)value); }
		}
		public IfcReinforcingBarRoleEnum ReinforcementRole
		{
			// Unset or unmatched roles read back as ANCHORING.
			get { object v = Attributes["ReinforcementRole"]; return v is string && !string.IsNullOrEmpty((string)v) && System.Enum.IsDefined(typeof(IfcReinforcingBarRoleEnum), v) ? (IfcReinforcingBarRoleEnum)Enum.Parse(typeof(IfcReinforcingBarRoleEnum), (string)v) : v is IfcReinforcingBarRoleEnum ? (IfcReinforcingBarRoleEnum)v : IfcReinforcingBarRoleEnum.ANCHORING; }
			set { SetAttribute("ReinforcementRole", value); }
		}
		
		public IfcSectionProperties SectionDefinition
		{
			get { EnsureLoaded(); return refSectionDefinition == null ? null : ObjectStore.Get<IfcSectionProperties>(refSectionDefinition); }
			set { ObjectStore.SetInstanceAttribute(this, "SectionDefinition", value); this.refSectionDefinition = value; }
		}
		
		public Aggregate<IfcReinforcementBarProperties> CrossSectionReinforcementDefinitions
		{
			get { EnsureLoaded(); return aggCrossSectionReinforcementDefinitions == null ? null : ObjectStore.Get<Aggregate<IfcReinforcementBarProperties>>(aggCrossSectionReinforcementDefinitions); }
			// The return value of SetAggregateAttribute is not used; the field keeps the aggregate
			// object that was passed in.
			set { ObjectStore.SetAggregateAttribute(this, "CrossSectionReinforcementDefinitions", value); this.aggCrossSectionReinforcementDefinitions = value; }
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? id;
			id = null;
			if (cols.Contains("SectionDefinition"))
			{
                id = row.Field<long?>("SectionDefinition");
			};
			if (id != null)
			{
				refSectionDefinition = ObjectStore.Get<IfcSectionProperties>((long)id);
			}
			// The reset keeps the SectionDefinition id from being reused when the aggregate column
			// is absent or null.
			id = null;
			if (cols.Contains("CrossSectionReinforcementDefinitions"))
			{
                id = row.Field<long?>("CrossSectionReinforcementDefinitions");
			};
			if (id != null)
			{
				// The whole collection is loaded from one id cell, just like a single reference,
				// and ObjectStore.Get returns it typed as the aggregate.
				aggCrossSectionReinforcementDefinitions = ObjectStore.Get<Aggregate<IfcReinforcementBarProperties>>((long)id);
			}
		}
	}
	
	// Abstract type
	[ClassInfo("IfcSectionedSolid", "IFC_IfcSectionedSolid")]
	public abstract class IfcSectionedSolid : IfcSolidModel
	{
		/// <summary>
		/// The directrix is kept as an id wrapper, while the cross-section list is resolved to an
		/// aggregate at load time. Both are read in LoadValues with the same reset-then-check
		/// steps.
		/// </summary>
		internal Unknown refDirectrix;
		internal Aggregate<IfcProfileDef> aggCrossSections;
		public IfcCurve Directrix
		{
			get { EnsureLoaded(); return refDirectrix == null ? null : ObjectStore.Get<IfcCurve>(refDirectrix); }
			// As with the other Unknown-backed setters, the field keeps the id returned by the
			// store, wrapped anew on every assignment.
			set { long _id = ObjectStore.SetInstanceAttribute(this, "Directrix", value); this.refDirectrix = new Unknown(_id); 
}
		}
		
		public Aggregate<IfcProfileDef> CrossSections
		{
			get { EnsureLoaded(); return aggCrossSections == null ? null : ObjectStore.Get<Aggregate<IfcProfileDef>>(aggCrossSections); }
			set { ObjectStore.SetAggregateAttribute(this, "CrossSections", value); this.aggCrossSections = value; }
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? id;
			id = null;
			if (cols.Contains("Directrix"))
			{
                id = row.Field<long?>("Directrix");
			};
			if (id != null)
			{
				refDirectrix = new Unknown((long)id);
			}
			id = null;
			if (cols.Contains("CrossSections"))
			{
                id = row.Field<long?>("CrossSections");
			};
			if (id != null)
			{
				aggCrossSections = ObjectStore.Get<Aggregate<IfcProfileDef>>((long)id);
			}
		}
	}
	
	/// <summary>
	/// Adds the positions for the cross sections inherited from IfcSectionedSolid.
	/// </summary>
	[ClassInfo("IfcSectionedSolidHorizontal", "IFC_IfcSectionedSolidHorizontal")]
	public class IfcSectionedSolidHorizontal : IfcSectionedSolid
	{
		internal Aggregate<IfcAxis2PlacementLinear> aggCrossSectionPositions;
		
		public Aggregate<IfcAxis2PlacementLinear> CrossSectionPositions
		{
			get { EnsureLoaded(); return aggCrossSectionPositions == null ? null : ObjectStore.Get<Aggregate<IfcAxis2PlacementLinear>>(aggCrossSectionPositions); }
			set { ObjectStore.SetAggregateAttribute(this, "CrossSectionPositions", value); this.aggCrossSectionPositions = value; }
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			// Calling the base override first means Directrix and CrossSections are read from the
			// same row before CrossSectionPositions.
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? id;
			id = null;
			if (cols.Contains("CrossSectionPositions"))
			{
                id = row.Field<long?>("CrossSectionPositions");
			};
			if (id != null)
			{
				// A null or missing CrossSectionPositions cell leaves the field null, and the
				// getter then returns null after EnsureLoaded.
				aggCrossSectionPositions = ObjectStore.Get<Aggregate<IfcAxis2PlacementLinear>>((long)id);
			}
		}
	}
}
#pragma warning restore CS0612
