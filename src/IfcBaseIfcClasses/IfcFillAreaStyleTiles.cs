/*
 * Holds a tiled fill style. TilingScale reads and writes the Attributes store as a nullable
 * double. The two collections are cached aggregate references, which LoadValues fills from id
 * columns and the getters resolve through ObjectStore after EnsureLoaded.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcFillAreaStyleTiles : IfcGeometricRepresentationItem, IfcFillStyleSelect, IInstance
	{
		public IfcPositiveRatioMeasure TilingScale
		{
			get { return (IfcPositiveRatioMeasure)(double?)(Attributes["TilingScale"]); }
			set { SetAttribute("TilingScale", (double?)value); }
		}

		private Aggregate<IfcVector> aggTilingPattern;
	
		public Aggregate<IfcVector> TilingPattern
		{
			get
			{
				EnsureLoaded();

				if (aggTilingPattern == null)
					return null;

				return ObjectStore.Get<Aggregate<IfcVector>>(aggTilingPattern);
			}
			
			set 
			{
				// Passes the aggregate to ObjectStore before caching it; once the field is null,
				// the getter returns null without any lookup.
				ObjectStore.SetAggregateAttribute<IfcVector>(this, "TilingPattern", value);
				aggTilingPattern = value;
			}
		}

		private Aggregate<IfcStyledItem> aggTiles;
	
		public Aggregate<IfcStyledItem> Tiles
		{
			get
			{
				EnsureLoaded();

				if (aggTiles == null)
					return null;

				return ObjectStore.Get<Aggregate<IfcStyledItem>>(aggTiles);
			}
			
			set 
			{
				ObjectStore.SetAggregateAttribute<IfcStyledItem>(this, "Tiles", value);
				aggTiles = value;
			}
		}

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);

            System.Data.DataColumnCollection cols = row.Table.Columns;
		
			if (cols.Contains("TilingPattern"))
			{
				// Each column holds a long id, and a null value leaves any aggregate cached by an
				// earlier setter call in place.
				var value = row.Field<long?>("TilingPattern");
				if (value != null)
					aggTilingPattern = ObjectStore.Get<Aggregate<IfcVector>>((long) value, false);
			}
		
			if (cols.Contains("Tiles"))
			{
				var value = row.Field<long?>("Tiles");
				if (value != null)
					aggTiles = ObjectStore.Get<Aggregate<IfcStyledItem>>((long) value, false);
			}
        }
	}
}
