/*
 * Describes a template for simple properties. It has an optional template type and access state,
 * three labels for the measure types and an expression, an enumeration and two units. The enums
 * and labels live in the Attributes map. The enumeration and the units are kept in backing fields
 * and resolved through ObjectStore after EnsureLoaded. LoadValues treats these fields differently:
 * it fetches the enumeration from the store immediately but keeps each unit only as an Unknown
 * made from its id until it is read. Each setter registers the value with the store first and then
 * keeps the value itself in the field.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSimplePropertyTemplate entity declaration
	/// </summary>
	public partial class IfcSimplePropertyTemplate : IfcPropertyTemplate
	{
		[DataMember(Order=0)]
		public Nullable<IfcSimplePropertyTemplateTypeEnum> TemplateType
		{
			get
			{
				object val = this.Attributes["TemplateType"];
				// Parses a string only when it is non-empty and names a defined member. A stored
				// enum is cast directly, and anything else yields null.
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcSimplePropertyTemplateTypeEnum), val))
					return (IfcSimplePropertyTemplateTypeEnum) Enum.Parse(typeof(IfcSimplePropertyTemplateTypeEnum), (string)val);
				if (val is IfcSimplePropertyTemplateTypeEnum)
					return (IfcSimplePropertyTemplateTypeEnum) val;
				return (Nullable<IfcSimplePropertyTemplateTypeEnum>) null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcSimplePropertyTemplateTypeEnum>>("TemplateType", value);
			}
		}
		[DataMember(Order=1)]
		public IfcLabel PrimaryMeasureType
		{
			get
			{
				// The stored object must be a string or null. Any other type makes this cast
				// throw.
				return (IfcLabel) (string) this.Attributes["PrimaryMeasureType"];
			}
			set
			{
				this.SetAttribute("PrimaryMeasureType", (string)value);
			}
		}
		[DataMember(Order=2)]
		public IfcLabel SecondaryMeasureType
		{
			get
			{
				return (IfcLabel) (string) this.Attributes["SecondaryMeasureType"];
			}
			set
			{
				this.SetAttribute("SecondaryMeasureType", (string)value);
			}
		}
		[DataMember(Order=3)]
		public IfcLabel Expression
		{
			get
			{
				return (IfcLabel) (string) this.Attributes["Expression"];
			}
			set
			{
				this.SetAttribute("Expression", (string)value);
			}
		}
		[DataMember(Order=4)]
		public Nullable<IfcStateEnum> AccessState
		{
			get
			{
				object val = this.Attributes["AccessState"];
				// AccessState is handled the same way as TemplateType, with its own enum and a
				// null default.
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcStateEnum), val))
					return (IfcStateEnum) Enum.Parse(typeof(IfcStateEnum), (string)val);
				if (val is IfcStateEnum)
					return (IfcStateEnum) val;
				return (Nullable<IfcStateEnum>) null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcStateEnum>>("AccessState", value);
			}
		}

		/// <summary>
		/// Typed as the concrete class, so the generic ObjectStore.Get can be used, whereas the
		/// unit fields below are untyped IInstance references.
		/// </summary>
		private IfcPropertyEnumeration refEnumerators;
		[DataMember(Order = 5)]
		public IfcPropertyEnumeration Enumerators
		{
			get
			{
				EnsureLoaded();
				if (this.refEnumerators == null) { return null; }
				return ObjectStore.Get<IfcPropertyEnumeration>(this.refEnumerators);
			}
			set
			{
				// The assigned object is kept itself, not an id, so reading it back passes that
				// same object to ObjectStore.Get.
				ObjectStore.SetInstanceAttribute<IfcPropertyEnumeration>(this, "Enumerators", value);
				this.refEnumerators = value;
			}
		}

		/// <summary>
		/// Holds either the assigned unit or an Unknown made from an id by LoadValues. The getter
		/// resolves either form through the non-generic Get.
		/// </summary>
		private IInstance refPrimaryUnit;
		[DataMember(Order = 6)]
		public IfcUnit PrimaryUnit
		{
			get
			{
				EnsureLoaded();
				if (this.refPrimaryUnit == null) { return null; }
				// The explicit cast throws InvalidCastException if the resolved instance does not
				// implement IfcUnit.
				return (IfcUnit)ObjectStore.Get(this.refPrimaryUnit);
			}
			set
			{
				// The unit must derive from Instance, or this cast throws before the store is
				// updated.
				ObjectStore.SetInstanceAttribute(this, "PrimaryUnit", (Instance)value);
				this.refPrimaryUnit = value;
			}
		}

		private IInstance refSecondaryUnit;
		[DataMember(Order = 7)]
		public IfcUnit SecondaryUnit
		{
			get
			{
				EnsureLoaded();
				if (this.refSecondaryUnit == null) { return null; }
				return (IfcUnit)ObjectStore.Get(this.refSecondaryUnit);
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "SecondaryUnit", (Instance)value);
				this.refSecondaryUnit = value;
			}
		}

		/// <summary>
		/// Populate with values from a spreadsheet row, used to deserialize from spreadsheets
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			if (cols.Contains("Enumerators"))
			{
				long? ptrEnumerators = row.Field<long?>("Enumerators");
				if (ptrEnumerators.HasValue)
				{
					// The enumeration is loaded from the store here and now, not kept as an id the
					// way PrimaryUnit and SecondaryUnit are.
					this.refEnumerators = ObjectStore.Get<IfcPropertyEnumeration>(ptrEnumerators.Value);
				}
			}

			if (cols.Contains("PrimaryUnit"))
			{
				long? ptrPrimaryUnit = row.Field<long?>("PrimaryUnit");
				if (ptrPrimaryUnit.HasValue)
				{
					// Only the id is recorded. The unit is looked up on the first read of
					// PrimaryUnit.
					this.refPrimaryUnit = new Unknown(ptrPrimaryUnit.Value);
				}
			}

			if (cols.Contains("SecondaryUnit"))
			{
				long? ptrSecondaryUnit = row.Field<long?>("SecondaryUnit");
				if (ptrSecondaryUnit.HasValue)
				{
					this.refSecondaryUnit = new Unknown(ptrSecondaryUnit.Value);
				}
			}
		}
		
		public IfcSimplePropertyTemplate() {}
	}
}
