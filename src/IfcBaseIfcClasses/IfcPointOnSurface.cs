/*
 * Describes a point on a basis surface by two parameters, U and V, each a boxed nullable double in
 * the Attributes dictionary. The surface is held as an Unknown wrapper around its id. That id
 * comes from the store on assignment or from the row in LoadValues, and ObjectStore.Get resolves
 * it to an IfcSurface only when read.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public partial class IfcPointOnSurface : IfcPoint
	{
		private Unknown refBasisSurface;
		
		public IfcParameterValue PointParameterU
		{
			get
			{
				return ((IfcParameterValue)(((Nullable<System.Double>)(this.Attributes["PointParameterU"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Double>>("PointParameterU", value);
			}
		}
		
		public IfcParameterValue PointParameterV
		{
			get
			{
				return ((IfcParameterValue)(((Nullable<System.Double>)(this.Attributes["PointParameterV"]))));
			}
			set
			{
				this.SetAttribute<Nullable<System.Double>>("PointParameterV", value);
			}
		}
		
		public IfcSurface BasisSurface
		{
			get
			{
				this.EnsureLoaded();
				if ((this.refBasisSurface == null))
				{
					return null;
				}
				return ObjectStore.Get<IfcSurface>(this.refBasisSurface);
			}
			set
			{
				long refId = ObjectStore.SetInstanceAttribute(this, "BasisSurface", value);
				this.refBasisSurface = new Unknown(refId);
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			// Base fields load first; BasisSurface is then filled only if the row has that column
			// with a non-null id.
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("BasisSurface"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("BasisSurface");
				if (refId.HasValue)
				{
					this.refBasisSurface = new Unknown(refId.Value);
				}
			}
		}
	}
}
