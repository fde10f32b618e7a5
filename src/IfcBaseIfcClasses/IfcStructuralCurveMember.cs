/*
 * Adds a predefined member type and an axis direction to curve members. The enum lives in the
 * attribute map. The axis is kept as an object reference, filled by either the setter or
 * LoadValues.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralCurveMember : IfcStructuralMember
	{
		private IfcDirection refAxis = null;

		public IfcStructuralCurveMemberTypeEnum PredefinedType
		{
			get
			{
				object obj = base.Attributes["PredefinedType"];
				// An exact member name or typed value is returned as is; anything else, unset
				// included, reads as CABLE.
				if (obj is string && !string.IsNullOrEmpty((string)obj) && System.Enum.IsDefined(typeof(IfcStructuralCurveMemberTypeEnum), obj))
				{
					return (IfcStructuralCurveMemberTypeEnum)System.Enum.Parse(typeof(IfcStructuralCurveMemberTypeEnum), (string)obj);
				}
				if (obj is IfcStructuralCurveMemberTypeEnum)
				{
					return (IfcStructuralCurveMemberTypeEnum)obj;
				}
				return IfcStructuralCurveMemberTypeEnum.CABLE;
			}
			set
			{
				this.SetAttribute<IfcStructuralCurveMemberTypeEnum>("PredefinedType", value);
			}
		}

		public IfcDirection Axis
		{
			get
			{
				base.EnsureLoaded();
				if (this.refAxis == null)
				{
					return null;
				}
				return ObjectStore.Get<IfcDirection>(this.refAxis);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcDirection>(this, "Axis", value);
				// Storing the value itself means a null assignment makes the getter return null
				// again.
				this.refAxis = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? num = null;
			if (columns.Contains("Axis"))
			{
				num = row.Field<long?>("Axis");
			}
			if (num.HasValue)
			{
				this.refAxis = ObjectStore.Get<IfcDirection>(num.Value, false, null);
			}
		}
	}
}
