using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An IfcTextureCoordinateIndices defines the        information within an IfcTessellatedFaceSet as supplied by        TexCoordinateIndex attribute in case of VRML. Different to the VRML format, which has its own list of coordinates,        the model based approach makes use of the reference to the IfcTextureVertex most likely being also used in IfcTessellatedFaceSet, and therefore an IfcCartesianPointList2D and        the TexCoordIndex is sufficient.          NOTE&amp;#160;&amp;#160;IfcTextureCoordinateIndices may be reused by different implementors through those agreements defined in an implementor agreement (e.g. capability sets).
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctexturecoordinateindices.htm
    /// </summary>
     
	public class IfcTextureCoordinateIndices : Instance
    {		
		/// <summary>
		/// The three references load independently; the inverse ToTexMap is read-only and only set
		/// from the row.
		/// </summary>
		private Aggregate<IfcPositiveInteger>	aggTexCoordIndex;
		private Unknown	refTexCoordsOf;
		private Aggregate<IfcIndexedPolygonalTextureMap>	invAggRefToTexMap;
		
		/// <summary>
		/// 	The set of indices for each face the texture        map is referring to. Each index connecting the coordinate        and the texture reference shall be valid. That means the index        has to be greater than 0 and less than or equal to the size        of the overall coordinate list.
		/// </summary>
        ///
        ///<value>
		/// 	A set of IfcPositiveInteger.
		///</value>
        public Aggregate<IfcPositiveInteger> TexCoordIndex {
			// Returns null when no index aggregate is stored; the stored indices are not checked
			// against the coordinate list size.
			get { 
					EnsureLoaded();
					if (this.aggTexCoordIndex == null) return null;
					return ObjectStore.Get<Aggregate<IfcPositiveInteger>>(aggTexCoordIndex);
			}

			set {
					ObjectStore.SetAggregateAttribute<IfcPositiveInteger>(this, "TexCoordIndex", value);
					this.aggTexCoordIndex = value;
			}
		}
		
		/// <summary>
		/// 	The face tessellation for which these texture       coordinate indices are given.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcIndexedPolygonalFace.
		///</value>
        public IfcIndexedPolygonalFace TexCoordsOf {
			get { 
					EnsureLoaded();
					if (this.refTexCoordsOf == null) return null;
					return ObjectStore.Get<IfcIndexedPolygonalFace>(refTexCoordsOf);
			}

			// Keeps the id returned by the store wrapped as an Unknown label, so reads always go
			// back through the store.
			set {
					long newID = ObjectStore.SetInstanceAttribute<IfcIndexedPolygonalFace>(this, "TexCoordsOf", value);
					this.refTexCoordsOf = new Unknown(newID);
			}
		}
		
		/// <summary>
		///  INVERSE                          Defines an IfcIndexedPolygonalTextureMap by connecting together the parameterization information (given by the: 	IfcTextureCoordinateIndices), the geometry information (given by the IfcTessellatedFaceSet), and the surface texture maps (given by the IfcSurfaceTexture).
		/// </summary>
        ///
        ///<value>
		/// 	An IfcIndexedPolygonalTextureMap.
		///</value>
        public IfcIndexedPolygonalTextureMap ToTexMap {
			// An inverse held as a list: only the first map is returned, later entries are
			// ignored, and an empty list gives null.
			get { 
					EnsureLoaded();
					if (this.invAggRefToTexMap == null) return null;
					var list = ObjectStore.Get<Aggregate<IfcIndexedPolygonalTextureMap>>(invAggRefToTexMap);
					if (list.Count > 0) return list[0];
					return null;
			}
		}
		

		
		
		
		/// <summary>
		/// This class derives from Instance and does not call base.LoadValues, so only these three
		/// columns are read here.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

		    var columns = row.Table.Columns;	
			Nullable<long> aggTexCoordIndexLabel = null;

			if (columns.Contains("TexCoordIndex")){
			    aggTexCoordIndexLabel = row.Field<Nullable<long>>("TexCoordIndex");
			}
            if (aggTexCoordIndexLabel != null) {
				aggTexCoordIndex = ObjectStore.Get<Aggregate<IfcPositiveInteger>>((long) aggTexCoordIndexLabel);
			}
			Nullable<long> refTexCoordsOfLabel = null;

			if (columns.Contains("TexCoordsOf")){
			    refTexCoordsOfLabel = row.Field<Nullable<long>>("TexCoordsOf");
			}
            if (refTexCoordsOfLabel != null) {
				refTexCoordsOf = new Unknown((long) refTexCoordsOfLabel);
			}
			Nullable<long> invAggRefToTexMapLabel = null;

			// The inverse relation is read from its own ToTexMap column; when the column is
			// absent, ToTexMap stays null.
			if (columns.Contains("ToTexMap")){
			    invAggRefToTexMapLabel = row.Field<Nullable<long>>("ToTexMap");
			}
            if (invAggRefToTexMapLabel != null) {
				invAggRefToTexMap = ObjectStore.Get<Aggregate<IfcIndexedPolygonalTextureMap>>((long) invAggRefToTexMapLabel);
			}
		}			
    }
}
