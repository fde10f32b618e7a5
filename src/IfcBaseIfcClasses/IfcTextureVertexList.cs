using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An IfcTextureVertexList defines the        information as supplied by TexCoordIndex attribute in case of VRML. Different to the VRML format, which has its own list of coordinates,        the model based approach makes use of the reference to the IfcTextureVertex most likely being also used in IfcTessellatedFaceSet.          NOTE&amp;#160;&amp;#160;IfcTextureVertexList may be reused by different implementors through those agreements defined in an implementor agreement (e.g. capability sets).
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctexturevertexlist.htm
    /// </summary>
     
	public class IfcTextureVertexList : IfcPresentationItem
    {		
		
		/// <summary>
		/// A flat list of parameter values; map assignment happens through
		/// IfcIndexedPolygonalTextureMap.TexCoords, not here.
		/// </summary>
		private Aggregate<IfcParameterValue>	aggTexCoordsList;
		
		/// <summary>
		/// 	The list of tuple values as a list of coordinate positions for all texture maps. The assignment to a texture map is realized by
		///  	IfcIndexedPolygonalTextureMap.TexCoords.
		/// </summary>
        ///
        ///<value>
		/// 	A list of IfcParameterValue.
		///</value>
        public Aggregate<IfcParameterValue> TexCoordsList {
			// Returns null when the row had no TexCoordsList label, after forcing the row to load.
			get { 
					EnsureLoaded();
					if (this.aggTexCoordsList == null) return null;
					return ObjectStore.Get<Aggregate<IfcParameterValue>>(aggTexCoordsList);
			}

			set {
					ObjectStore.SetAggregateAttribute<IfcParameterValue>(this, "TexCoordsList", value);
					this.aggTexCoordsList = value;
			}
		}
		

		
		
		
		/// <summary>
		/// Base columns load before TexCoordsList.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> aggTexCoordsListLabel = null;

			if (columns.Contains("TexCoordsList")){
			    aggTexCoordsListLabel = row.Field<Nullable<long>>("TexCoordsList");
			}
            if (aggTexCoordsListLabel != null) {
				aggTexCoordsList = ObjectStore.Get<Aggregate<IfcParameterValue>>((long) aggTexCoordsListLabel);
			}
		}			
    }
}
