/*
 * Models a structural load group through three enum attributes, a coefficient, a purpose label and
 * two read-only inverse aggregates. Enums and scalars live in the generic attribute map and are
 * converted on each read. The inverse aggregates are assigned only in LoadValues and resolved
 * through ObjectStore by their getters after EnsureLoaded.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralLoadGroup : IfcGroup
	{
		private Aggregate<IfcStructuralResultGroup> invAggSourceOfResultGroup = null;

		private Aggregate<IfcStructuralAnalysisModel> invAggLoadGroupFor = null;

		public IfcLoadGroupTypeEnum PredefinedType
		{
			get
			{
				// An exact member name or typed value is used; anything else, unset included,
				// reads as LOAD_CASE.
				object obj = base.Attributes["PredefinedType"];
				if (obj is string && !string.IsNullOrEmpty((string)obj) && System.Enum.IsDefined(typeof(IfcLoadGroupTypeEnum), obj))
				{
					return (IfcLoadGroupTypeEnum)System.Enum.Parse(typeof(IfcLoadGroupTypeEnum), (string)obj);
				}
				if (obj is IfcLoadGroupTypeEnum)
				{
					return (IfcLoadGroupTypeEnum)obj;
				}
				return IfcLoadGroupTypeEnum.LOAD_CASE;
			}
			set
			{
				this.SetAttribute<IfcLoadGroupTypeEnum>("PredefinedType", value);
			}
		}

		public IfcActionTypeEnum ActionType
		{
			get
			{
				// Falls back to EXTRAORDINARY_A, so an unset action type cannot be told apart from
				// a stored one with that value.
				object obj = base.Attributes["ActionType"];
				if (obj is string && !string.IsNullOrEmpty((string)obj) && System.Enum.IsDefined(typeof(IfcActionTypeEnum), obj))
				{
					return (IfcActionTypeEnum)System.Enum.Parse(typeof(IfcActionTypeEnum), (string)obj);
				}
				if (obj is IfcActionTypeEnum)
				{
					return (IfcActionTypeEnum)obj;
				}
				return IfcActionTypeEnum.EXTRAORDINARY_A;
			}
			set
			{
				this.SetAttribute<IfcActionTypeEnum>("ActionType", value);
			}
		}

		public IfcActionSourceTypeEnum ActionSource
		{
			get
			{
				// Falls back to BRAKES for unset or unrecognised values, under the same rules as
				// PredefinedType.
				object obj = base.Attributes["ActionSource"];
				if (obj is string && !string.IsNullOrEmpty((string)obj) && System.Enum.IsDefined(typeof(IfcActionSourceTypeEnum), obj))
				{
					return (IfcActionSourceTypeEnum)System.Enum.Parse(typeof(IfcActionSourceTypeEnum), (string)obj);
				}
				if (obj is IfcActionSourceTypeEnum)
				{
					return (IfcActionSourceTypeEnum)obj;
				}
				return IfcActionSourceTypeEnum.BRAKES;
			}
			set
			{
				this.SetAttribute<IfcActionSourceTypeEnum>("ActionSource", value);
			}
		}

		public IfcRatioMeasure Coefficient
		{
			get
			{
				// The stored object is unboxed to double?, so it must be null or a boxed double; a
				// boxed float or int would throw InvalidCastException.
				return (IfcRatioMeasure)(double?)base.Attributes["Coefficient"];
			}
			set
			{
				this.SetAttribute<double?>("Coefficient", (double?)value);
			}
		}

		public IfcLabel Purpose
		{
			get
			{
				// A null attribute passes through the string cast as null; a non-string value
				// would throw InvalidCastException.
				return (IfcLabel)(string)base.Attributes["Purpose"];
			}
			set
			{
				this.SetAttribute<string>("Purpose", (string)value);
			}
		}

		public Aggregate<IfcStructuralResultGroup> SourceOfResultGroup
		{
			get
			{
				base.EnsureLoaded();
				if (this.invAggSourceOfResultGroup == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcStructuralResultGroup>>(this.invAggSourceOfResultGroup);
			}
		}

		public Aggregate<IfcStructuralAnalysisModel> LoadGroupFor
		{
			get
			{
				base.EnsureLoaded();
				if (this.invAggLoadGroupFor == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcStructuralAnalysisModel>>(this.invAggLoadGroupFor);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			// Inherited attributes are loaded first; each inverse aggregate is then filled only
			// when its column exists and is not DBNull.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? num = null;
			if (columns.Contains("SourceOfResultGroup"))
			{
				num = row.Field<long?>("SourceOfResultGroup");
			}
			if (num.HasValue)
			{
				this.invAggSourceOfResultGroup = ObjectStore.Get<Aggregate<IfcStructuralResultGroup>>(num.Value, false, null);
			}
			long? num2 = null;
			if (columns.Contains("LoadGroupFor"))
			{
				num2 = row.Field<long?>("LoadGroupFor");
			}
			if (num2.HasValue)
			{
				this.invAggLoadGroupFor = ObjectStore.Get<Aggregate<IfcStructuralAnalysisModel>>(num2.Value, false, null);
			}
		}
	}
}
