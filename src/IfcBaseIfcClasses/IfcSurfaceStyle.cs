/*
 * Surface style entity whose Side value lives in the generic attribute store and whose Styles list
 * is held as a cached aggregate reference. LoadValues fills that reference from the row's Styles
 * id column. The Styles getter calls EnsureLoaded before reading the reference, then resolves it
 * through ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcSurfaceStyle : IfcPresentationStyle
	{
		private Aggregate<IfcSurfaceStyleElementSelect> aggStyles;

		public  IfcSurfaceSide Side
		{
			get
			{
				object val = Attributes["Side"];
				// A string is parsed only when it exactly names an enum member, so "xyz" or a
				// differently cased name falls through to BOTH, as do null and any other stored
				// type.
				if (val is System.String && !string.IsNullOrEmpty((string)val) && System.Enum.IsDefined(typeof(IfcSurfaceSide), val))
					return (IfcSurfaceSide)System.Enum.Parse(typeof(IfcSurfaceSide), (string)val);
				else if (val is IfcSurfaceSide)
					return (IfcSurfaceSide)val;
				else
					return IfcSurfaceSide.BOTH;
			}
			set
			{
				SetAttribute("Side", value);
			}
		}
		public  Aggregate<IfcSurfaceStyleElementSelect> Styles
		{
			get
			{
				EnsureLoaded();
				if (aggStyles == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcSurfaceStyleElementSelect>>(aggStyles);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcSurfaceStyleElementSelect>(this, "Styles", value);
				aggStyles = value;
			}
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> Styles_AggregateID = null;
			if (columns.Contains("Styles"))
				Styles_AggregateID = (System.Nullable<long>)row.Field<System.Nullable<long>>("Styles");
			if (Styles_AggregateID.HasValue)
				aggStyles = ObjectStore.Get<Aggregate<IfcSurfaceStyleElementSelect>>(Styles_AggregateID.Value, false, null);
		}
	}
}
