/*
 * Describes a point by a parameter value on a basis curve. The parameter is a boxed nullable
 * double in the Attributes dictionary. The curve is an Unknown id wrapper that LoadValues fills
 * and the getter resolves through ObjectStore.Get.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public partial class IfcPointOnCurve : IfcPoint
	{
		private Unknown refBasisCurve;
		
		public IfcParameterValue PointParameter
		{
			get
			{
				return ((IfcParameterValue)(((Nullable<System.Double>)(this.Attributes["PointParameter"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Double>>("PointParameter", value);
			}
		}
		
		public IfcCurve BasisCurve
		{
			get
			{
				this.EnsureLoaded();
				if ((this.refBasisCurve == null))
				{
					return null;
				}
				return ObjectStore.Get<IfcCurve>(this.refBasisCurve);
			}
			set
			{
				long refId = ObjectStore.SetInstanceAttribute(this, "BasisCurve", value);
				this.refBasisCurve = new Unknown(refId);
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("BasisCurve"))
			{
				// A missing column or a DBNull id leaves refBasisCurve unchanged, so the getter
				// keeps returning the earlier curve or null.
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("BasisCurve");
				if (refId.HasValue)
				{
					this.refBasisCurve = new Unknown(refId.Value);
				}
			}
		}
	}
}
