using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An IfcTextureCoordinate defines the          information about the parameterization of texture image.          NOTE&amp;#160;&amp;#160;IfcTextureCoordinate is the abstract supertype of different ways to express texture coordinates used when point based parameterizations are provided.          NOTE&amp;#160;&amp;#160;When used with a IfcMappedItem, the placement information of the IfcSurfaceTexture shall to be taken into account.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctexturecoordinate.htm
    /// </summary>
     
	public abstract class IfcTextureCoordinate : IfcPresentationItem
    {		
		
		/// <summary>
		/// Filled only by LoadValues from the Maps label; stays null when the column is missing.
		/// </summary>
		private Aggregate<IfcSurfaceTexture>	aggMaps;
		
		/// <summary>
		/// 	Surface texture maps (also referred to as parametric texture maps) together with the parameterization defined by this IfcTextureMap.
		/// </summary>
        ///
        ///<value>
		/// 	A set of IfcSurfaceTexture.
		///</value>
        public Aggregate<IfcSurfaceTexture> Maps {
			// Returns null when no Maps aggregate was stored, so callers must not assume an empty
			// set.
			get { 
					EnsureLoaded();
					if (this.aggMaps == null) return null;
					return ObjectStore.Get<Aggregate<IfcSurfaceTexture>>(aggMaps);
			}

			set {
					ObjectStore.SetAggregateAttribute<IfcSurfaceTexture>(this, "Maps", value);
					this.aggMaps = value;
			}
		}
		

		
		
		
		/// <summary>
		/// Base columns load first; subclasses call this before reading their own columns.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> aggMapsLabel = null;

			if (columns.Contains("Maps")){
			    aggMapsLabel = row.Field<Nullable<long>>("Maps");
			}
            if (aggMapsLabel != null) {
				aggMaps = ObjectStore.Get<Aggregate<IfcSurfaceTexture>>((long) aggMapsLabel);
			}
		}			
    }
}
