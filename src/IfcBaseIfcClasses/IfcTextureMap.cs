using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An IfcTextureMap defines the        information about the parameterization of texture image        within the IfcFace along with the        surface textures onto the IfcFace.          NOTE&amp;#160;&amp;#160;When used with a IfcMappedItem, the placement information of the IfcSurfaceTexture shall to be taken into account.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctexturemap.htm
    /// </summary>
     
	public class IfcTextureMap : IfcTextureCoordinate
    {		
		
		/// <summary>
		/// Vertices holds the aggregate fetched at load; MappedTo keeps only an Unknown label for
		/// the face.
		/// </summary>
		private Aggregate<IfcTextureVertex>	aggVertices;
		private Unknown	refMappedTo;
		
		/// <summary>
		/// 	A set of vertices that map each (vertex) point of a texture.
		/// </summary>
        ///
        ///<value>
		/// 	A set of IfcTextureVertex.
		///</value>
        public Aggregate<IfcTextureVertex> Vertices {
			get { 
					EnsureLoaded();
					if (this.aggVertices == null) return null;
					return ObjectStore.Get<Aggregate<IfcTextureVertex>>(aggVertices);
			}

			set {
					ObjectStore.SetAggregateAttribute<IfcTextureVertex>(this, "Vertices", value);
					this.aggVertices = value;
			}
		}
		
		/// <summary>
		/// 	The face that this texture map is being mapped to.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcFace.
		///</value>
        public IfcFace MappedTo {
			// The face is resolved through the store on every read, so it is never cached.
			get { 
					EnsureLoaded();
					if (this.refMappedTo == null) return null;
					return ObjectStore.Get<IfcFace>(refMappedTo);
			}

			// The field is rebuilt from the id the store returns, not from the value passed in.
			set {
					long newID = ObjectStore.SetInstanceAttribute<IfcFace>(this, "MappedTo", value);
					this.refMappedTo = new Unknown(newID);
			}
		}
		

		
		
		
		/// <summary>
		/// Base columns, including Maps, load first; each of these two columns is optional.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> aggVerticesLabel = null;

			if (columns.Contains("Vertices")){
			    aggVerticesLabel = row.Field<Nullable<long>>("Vertices");
			}
            if (aggVerticesLabel != null) {
				aggVertices = ObjectStore.Get<Aggregate<IfcTextureVertex>>((long) aggVerticesLabel);
			}
			Nullable<long> refMappedToLabel = null;

			if (columns.Contains("MappedTo")){
			    refMappedToLabel = row.Field<Nullable<long>>("MappedTo");
			}
            if (refMappedToLabel != null) {
				refMappedTo = new Unknown((long) refMappedToLabel);
			}
		}			
    }
}
