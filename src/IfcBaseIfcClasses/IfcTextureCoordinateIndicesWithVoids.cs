using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An IfcTextureCoordinateIndicesWithVoids defines the        information within an IfcTessellatedFaceSet as supplied        by        TexCoordinateIndex attribute in case of VRML. Different to the VRML format, which has its own list of coordinates,        the model based approach makes use of the reference to the IfcTextureVertex most likely being also used in IfcTessellatedFaceSetWithVoids.          NOTE&amp;#160;&amp;#160;IfcTextureCoordinateIndicesWithVoids may be reused by different implementors through those agreements defined in an implementor agreement (e.g. capability sets).
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctexturecoordinateindiceswithvoids.htm
    /// </summary>
     
	public class IfcTextureCoordinateIndicesWithVoids : IfcTextureCoordinateIndices
    {		
		
		/// <summary>
		/// Typed as a flat aggregate of IfcPositiveInteger, although the value documentation
		/// describes a set of sets.
		/// </summary>
		private Aggregate<IfcPositiveInteger>	aggInnerTexCoordIndices;
		
		/// <summary>
		/// 	The set of inner indices describing texture positions that are not covered by outer indices, i. e. voids within faces that have no map assigned to.
		/// </summary>
        ///
        ///<value>
		/// 	A set of set of IfcPositiveInteger.
		///</value>
        public Aggregate<IfcPositiveInteger> InnerTexCoordIndices {
			// Returns null when no inner indices were stored, such as for faces without voids.
			get { 
					EnsureLoaded();
					if (this.aggInnerTexCoordIndices == null) return null;
					return ObjectStore.Get<Aggregate<IfcPositiveInteger>>(aggInnerTexCoordIndices);
			}

			set {
					ObjectStore.SetAggregateAttribute<IfcPositiveInteger>(this, "InnerTexCoordIndices", value);
					this.aggInnerTexCoordIndices = value;
			}
		}
		

		
		
		
		/// <summary>
		/// The base load must run first so the outer indices and face reference are filled too.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> aggInnerTexCoordIndicesLabel = null;

			if (columns.Contains("InnerTexCoordIndices")){
			    aggInnerTexCoordIndicesLabel = row.Field<Nullable<long>>("InnerTexCoordIndices");
			}
            if (aggInnerTexCoordIndicesLabel != null) {
				aggInnerTexCoordIndices = ObjectStore.Get<Aggregate<IfcPositiveInteger>>((long) aggInnerTexCoordIndicesLabel);
			}
		}			
    }
}
