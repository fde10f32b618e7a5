/*
 * Surface style element that holds a list of textures as an aggregate reference. LoadValues sets
 * it from the Textures column id, and the getter resolves it through ObjectStore after
 * EnsureLoaded.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcSurfaceStyleWithTextures : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		private Aggregate<IfcSurfaceTexture> aggTextures;

		public  Aggregate<IfcSurfaceTexture> Textures
		{
			get
			{
				EnsureLoaded();
				if (aggTextures == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcSurfaceTexture>>(aggTextures);
			}
			set
			{
				// The aggregate is written to the store before the local reference is replaced.
				ObjectStore.SetAggregateAttribute<IfcSurfaceTexture>(this, "Textures", value);
				aggTextures = value;
			}
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> Textures_AggregateID = null;
			if (columns.Contains("Textures"))
				Textures_AggregateID = (System.Nullable<long>)row.Field<System.Nullable<long>>("Textures");
			if (Textures_AggregateID.HasValue)
				aggTextures = ObjectStore.Get<Aggregate<IfcSurfaceTexture>>(Textures_AggregateID.Value, false, null);
		}
	}
}
