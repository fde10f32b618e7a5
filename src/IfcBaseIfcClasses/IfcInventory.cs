/*
 * Combines a nullable PredefinedType enum, a date string, an actor reference, a set of persons and
 * two cost values. Scalars live in the generic Attributes table and are read on each call.
 * References and the aggregate use backing fields, which LoadValues fills after the base loader
 * runs and which getters resolve through ObjectStore after EnsureLoaded. Jurisdiction differs:
 * loading stores only an Unknown wrapping the key, and the getter resolves it untyped before
 * casting.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcInventory : IfcGroup
	{
		 /// <summary>
		 /// Holds either the instance passed to the setter or an Unknown built from a loaded key.
		 /// Both are resolved through the untyped ObjectStore.Get.
		 /// </summary>
		 private IInstance refJurisdiction;
		 private Aggregate<IfcPerson> aggResponsiblePersons;
		 private IfcCostValue refCurrentValue;
		 private IfcCostValue refOriginalValue;
		#region Explicit attribute properties
		public IfcInventoryTypeEnum? /*IfcInventoryTypeEnum*/ PredefinedType
		{
		  // An empty string or a name not defined in the enum gives null, as does any value that
		  // is neither a string nor the enum.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcInventoryTypeEnum), t))  return (IfcInventoryTypeEnum)Enum.Parse(typeof(IfcInventoryTypeEnum), (string)t); if (t is IfcInventoryTypeEnum)  return (IfcInventoryTypeEnum?)t; else return null; }
		  set { this.SetAttribute<IfcInventoryTypeEnum?>(/*IfcInventoryTypeEnum?*/"PredefinedType", value); }
		}
		public IfcDate /*IfcDate*/ LastUpdateDate
		{
		  // The stored value must be a string or null, because the cast to string throws for any
		  // other boxed type.
		  get { return (IfcDate)(string)Attributes["LastUpdateDate"]; }
		  set { this.SetAttribute<string>(/*IfcDate*/"LastUpdateDate", (string)value); }
		}
		public IfcActorSelect /*IfcActorSelect as MaxLib control*/ Jurisdiction
		{
		  get { EnsureLoaded();  if (refJurisdiction == null) return null; else return (IfcActorSelect)(IInstance)ObjectStore.Get(refJurisdiction); }
		  // The value is cast to Instance for the store, so a value that is not an Instance fails
		  // there before the field is touched.
		  set { ObjectStore.SetInstanceAttribute(this, "Jurisdiction", (Instance)value); refJurisdiction = value; }
		}
		public Aggregate<IfcPerson> /*SET[1:?] IfcMaxLibControls.IfcPerson*/ ResponsiblePersons
		{
		  get { EnsureLoaded();  if (aggResponsiblePersons == null) return null; else return ObjectStore.Get<Aggregate<IfcPerson>>(aggResponsiblePersons); }
		  set { ObjectStore.SetAggregateAttribute<IfcPerson>(this, "ResponsiblePersons", value); aggResponsiblePersons = value; }
		}
		public IfcCostValue /*IfcMaxLibControls.IfcCostValue*/ CurrentValue
		{
		  get { EnsureLoaded();  if (refCurrentValue == null) return null; else return ObjectStore.Get<IfcCostValue>(refCurrentValue); }
		  set { ObjectStore.SetInstanceAttribute<IfcCostValue>(this, "CurrentValue", value); refCurrentValue = value; }
		}
		public IfcCostValue /*IfcMaxLibControls.IfcCostValue*/ OriginalValue
		{
		  get { EnsureLoaded();  if (refOriginalValue == null) return null; else return ObjectStore.Get<IfcCostValue>(refOriginalValue); }
		  set { ObjectStore.SetInstanceAttribute<IfcCostValue>(this, "OriginalValue", value); refOriginalValue = value; }
		}
		#endregion
		#region Methods
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			{
				DataColumnCollection cols = row.Table.Columns;
				{
				  long? valueOfKey = null;
				  if (cols.Contains("Jurisdiction"))
					valueOfKey = row.Field<long?>("Jurisdiction");
				  if (valueOfKey != null)
					refJurisdiction = new Unknown(valueOfKey.Value);
				}
				{
				  long? valueOfKey = null;
				  if (cols.Contains("ResponsiblePersons"))
					valueOfKey = row.Field<long?>("ResponsiblePersons");
				  if (valueOfKey != null)
					aggResponsiblePersons = ObjectStore.Get<Aggregate<IfcPerson>>(valueOfKey.Value, false, null);
				}
				{
				  long? valueOfKey = null;
				  if (cols.Contains("CurrentValue"))
					valueOfKey = row.Field<long?>("CurrentValue");
				  if (valueOfKey != null)
					refCurrentValue = ObjectStore.Get<IfcCostValue>(valueOfKey.Value, false, null);
				}
				{
				  long? valueOfKey = null;
				  if (cols.Contains("OriginalValue"))
					valueOfKey = row.Field<long?>("OriginalValue");
				  if (valueOfKey != null)
					refOriginalValue = ObjectStore.Get<IfcCostValue>(valueOfKey.Value, false, null);
				}
			}
		}
		#endregion
	}
}
