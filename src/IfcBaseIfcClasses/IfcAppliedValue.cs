using System;
using System.Data;
using System.Reflection;
using System.ComponentModel;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A simple or complex specification of the value arising from the result of application of functions (mathematical or business functions) to values defined by IfcMetricValueSelect.
	/// </summary>
	/// <remarks>
	///  If the value attribute is selected, then the IfcValue may be used. If the MeasureWithUnit (PSetDef to schema cross references are in error for this 'IFCPROPERTYTABLEVALUE') is selected, then an IfcMeasureWithUnit is instantiated to provide the context for this property. If an IfcMetricValueSelect is selected, this defines a complex property. If the IfcTimeSeries is selected, then the AppliedValue is a referenced to a value at a point on a time series.
	/// </remarks>
	public class IfcAppliedValue : Instance, IfcMetricValueSelect, ISelectClass, IInstance, IfcObjectReferenceSelect, IfcResourceObjectSelect	{
		/// <summary>
		///  The IfcAppliedValue can be used to identify the name of the IfcAppliedValue (PSetDefs, property usage column 'Type related') .The applied value has a distinctive name within any set.
		/// </summary>
		public IfcLabel Name
		{
			get => (IfcLabel)(string)this.Attributes["Name"];
			set => this.SetAttribute("Name", (string)value);
		}

		/// <summary>
		/// The description text of the IfcAppliedValue.
		/// </summary>
		public IfcText Description
		{
			get => (IfcText)(string)this.Attributes["Description"];
			set => this.SetAttribute("Description", (string)value);
		}

		/// <summary>
		/// Date for which applicable. 
		/// </summary>
		public IfcDate ApplicableDate
		{
			get => (IfcDate)(string)this.Attributes["ApplicableDate"];
			set => this.SetAttribute("ApplicableDate", (string)value);
		}

		/// <summary>
		/// Date until which it is fixed.
		/// </summary>
		public IfcDate FixedUntilDate
		{
			get => (IfcDate)(string)this.Attributes["FixedUntilDate"];
			set => this.SetAttribute("FixedUntilDate", (string)value);
		}

		/// <summary>
		/// Category for this applied value, left open for user definition.
		/// </summary>
		public IfcLabel Category
		{
			get => (IfcLabel)(string)this.Attributes["Category"];
			set => this.SetAttribute("Category", (string)value);
		}

		/// <summary>
		/// Condition under which applied. 
		/// </summary>
		public IfcLabel Condition
		{
			get => (IfcLabel)(string)this.Attributes["Condition"];
			set => this.SetAttribute("Condition", (string)value);
		}

		/// <summary>
		/// Whether components of a complex value are to be added, multiplied, etc.
		/// </summary>
		/// <value>
		/// A value type constant from the IfcArithmeticOperatorEnum enumeration. This attribute is not used if the value itself is not a complex one.
		/// </value>
		public IfcArithmeticOperatorEnum? ArithmeticOperator
		{
			// The getter returns null when the operator is absent, empty, an unknown name or of
			// another stored type.
			get
			{
				var temp = this.Attributes["ArithmeticOperator"];
				// This requires an exact, case-sensitive member name, so Enum.Parse cannot throw
				// here.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcArithmeticOperatorEnum), temp))
				{
					return (IfcArithmeticOperatorEnum)Enum.Parse(typeof(IfcArithmeticOperatorEnum), str);
				}
				if(temp is IfcArithmeticOperatorEnum)
				{
					return (IfcArithmeticOperatorEnum)temp;
				}
				return null;
			}
			
			set
			{
				SetAttribute("ArithmeticOperator", value); 
			}
		}

		/// <summary>
		/// This references on an instance of either one of the following values to be assigned as the applied value, as follows: 
		/// </summary>
		/// <value>
		/// A SELECT of the standard measure types. Note that IfcMeasureWithUnit is not acceptable in this context.  
		/// </value>
		/// <remarks>
		/// Note that further specification of either IfcMeasureWithUnit or IfcMetricValueSelect are to be provided in the 'ValueDefinition' attribute. IfcTimeSeries provides a value on a time series.
		/// </remarks>
		private IInstance refAppliedValue;
		/// <summary>
		/// This references on an instance of either one of the following values to be assigned as the applied value, as follows: 
		/// </summary>
		/// <value>
		/// A SELECT of the standard measure types. Note that IfcMeasureWithUnit is not acceptable in this context.  
		/// </value>
		/// <remarks>
		/// Note that further specification of either IfcMeasureWithUnit or IfcMetricValueSelect are to be provided in the 'ValueDefinition' attribute. IfcTimeSeries provides a value on a time series.
		/// </remarks>
		public IfcAppliedValueSelect AppliedValue { 
			// EnsureLoaded populates refAppliedValue from the row before the null test.
			get
			{
				this.EnsureLoaded();
				if (refAppliedValue == null)
				{
					return null;
				}
				// The field may hold only an id wrapper from loading. The store resolves it, and
				// the result is cast to the select interface, which throws if the resolved object
				// does not implement it.
				return (IfcAppliedValueSelect)ObjectStore.Get(refAppliedValue);
			}
			set 
			{
				// The select value is cast to Instance for the store, so a select implementation
				// that is not an Instance throws InvalidCastException before anything is cached.
				ObjectStore.SetInstanceAttribute(this, "AppliedValue", (Instance)value);
				// After a set, the passed object itself is cached, while loading caches only an id
				// wrapper.
				refAppliedValue = (IInstance)value;
			}
		}

		/// <summary>
		/// Indicates the unit basis in the case that a complex unit is defined. This will be a reference to an instance of IfcMeasureWithUnit.
		/// </summary>
		private IfcMeasureWithUnit refUnitBasis;
		/// <summary>
		/// Indicates the unit basis in the case that a complex unit is defined. This will be a reference to an instance of IfcMeasureWithUnit.
		/// </summary>
		public IfcMeasureWithUnit UnitBasis 
		{
			// EnsureLoaded runs before the null test so the cached unit basis reflects the row.
			get
			{
				this.EnsureLoaded();
				if (refUnitBasis == null)
				{
					return null;
				}
				return ObjectStore.Get<IfcMeasureWithUnit>(refUnitBasis);
			}
			set 
			{
				// The store is written first; if it throws, the cached unit basis is unchanged.
				long instId = ObjectStore.SetInstanceAttribute(this, "UnitBasis", value);
				refUnitBasis = value;
			}
		}

		/// <summary>
		/// an IfcAppliedValue composed as a set of component values of a complex property applied value with the artihemtic operations above.
		/// </summary>
		private Aggregate<IfcAppliedValue> aggComponents;
		/// <summary>
		/// an IfcAppliedValue composed as a set of component values of a complex property applied value with the artihemtic operations above.
		/// </summary>
		public Aggregate<IfcAppliedValue> Components 
		{
			// The getter returns null, not an empty aggregate, when no components are stored.
			get
			{
				this.EnsureLoaded();
				if (aggComponents == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcAppliedValue>>(aggComponents);
			}
			set 
			{
				// The store is written before the cached aggregate, so a failed write leaves the
				// previous components cached.
				ObjectStore.SetAggregateAttribute(this, "Components", value);
				aggComponents = value;
			}
		}

		/// <summary>
		/// The inverse relationship from an IfcAppliedValue (applied value) to the external reference definition using the relationship IfcExternalReferenceRelationship.
		/// </summary>
		/// <value>
		/// A bidirectional SET of 0 to unlimited IfcExternalReferenceRelationship with one IfcExternalReferenceSelect that relates the enclosing resource entity by reference or reference data values. This particular external reference relationship refers to a resource definition that further qualifies an instance of a resource defined as an IfcAppliedValue.
		/// 
		/// Attribute redefined at subtype(s): IfcUnitAssignment.HasExternalReference. IfcAppliedValue.HasExternalReference was redeclared in IFC2X3 as a subtype attribute with the same name in six leaf entities.
		/// </value>
		private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReference;
		/// <summary>
		/// The inverse relationship from an IfcAppliedValue (applied value) to the external reference definition using the relationship IfcExternalReferenceRelationship.
		/// </summary>
		/// <value>
		/// A bidirectional SET of 0 to unlimited IfcExternalReferenceRelationship with one IfcExternalReferenceSelect that relates the enclosing resource entity by reference or reference data values. This particular external reference relationship refers to a resource definition that further qualifies an instance of a resource defined as an IfcAppliedValue.
		/// 
		/// Attribute redefined at subtype(s): IfcUnitAssignment.HasExternalReference. IfcAppliedValue.HasExternalReference was redeclared in IFC2X3 as a subtype attribute with the same name in six leaf entities.
		/// </value>
		public Aggregate<IfcExternalReferenceRelationship> HasExternalReference
		{
			// This is read-only: it has no setter and is populated only from the loaded row.
			get
			{
				this.EnsureLoaded();
				if (invAggHasExternalReference == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReference);
			}
		}

		/// <summary>
		/// Each reference is loaded only when its column exists and is non-null. A null id keeps
		/// any value already cached.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			System.Data.DataColumnCollection cs = row.Table.Columns;
			// The applied value is kept as a bare id wrapper because its concrete select type is
			// only known once the store resolves it.
			long? refAppliedValueId = null;
			// Without this check, Field would throw ArgumentException on tables lacking the
			// column.
			if (cs.Contains("AppliedValue"))
			{
				refAppliedValueId = row.Field<long?>("AppliedValue");
			}
			if (refAppliedValueId.HasValue)
			{
				refAppliedValue = new Unknown(refAppliedValueId.Value);
			}
			// The unit basis, unlike the applied value, is resolved to its typed instance at load
			// time.
			long? refUnitBasisId = null;
			if (cs.Contains("UnitBasis"))
			{
				refUnitBasisId = row.Field<long?>("UnitBasis");
			}
			if (refUnitBasisId.HasValue)
			{
				refUnitBasis = ObjectStore.Get<IfcMeasureWithUnit>(refUnitBasisId.Value, false, null);
			}
			// The components aggregate is resolved by id now and re-fetched through the store on
			// each read.
			long? aggComponentsId = null;
			if (cs.Contains("Components"))
			{
				aggComponentsId = row.Field<long?>("Components");
			}
			if (aggComponentsId.HasValue)
			{
				aggComponents = ObjectStore.Get<Aggregate<IfcAppliedValue>>(aggComponentsId.Value, false, null);
			}
			// The inverse relationship aggregate is loaded the same way, but it has no setter to
			// change it afterwards.
			long? invAggHasExternalReferenceId = null;
			if (cs.Contains("HasExternalReference"))
			{
				invAggHasExternalReferenceId = row.Field<long?>("HasExternalReference");
			}
			if (invAggHasExternalReferenceId.HasValue)
			{
				invAggHasExternalReference = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReferenceId.Value, false, null);
			}
		}
	}
}
