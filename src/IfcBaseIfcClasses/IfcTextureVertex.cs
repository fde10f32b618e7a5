using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An IfcTextureVertex defines the          information about the parameterization of texture image by          individual points of texture positions.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctexturevertex.htm
    /// </summary>
     
	public class IfcTextureVertex : IfcPresentationItem
    {		
		
		/// <summary>
		/// Holds the coordinate list fetched at load time; the [0..1] range is not enforced here.
		/// </summary>
		private Aggregate<IfcParameterValue>	aggCoordinates;
		
		/// <summary>
		/// 	The coordinates of the texture positions, each value within the interval [0..1].
		/// </summary>
        ///
        ///<value>
		/// 	A list of IfcParameterValue.
		///</value>
        public Aggregate<IfcParameterValue> Coordinates {
			// Returns null when the row had no Coordinates label.
			get { 
					EnsureLoaded();
					if (this.aggCoordinates == null) return null;
					return ObjectStore.Get<Aggregate<IfcParameterValue>>(aggCoordinates);
			}

			set {
					ObjectStore.SetAggregateAttribute<IfcParameterValue>(this, "Coordinates", value);
					this.aggCoordinates = value;
			}
		}
		

		
		
		
		/// <summary>
		/// Base columns load before Coordinates.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> aggCoordinatesLabel = null;

			if (columns.Contains("Coordinates")){
			    aggCoordinatesLabel = row.Field<Nullable<long>>("Coordinates");
			}
            if (aggCoordinatesLabel != null) {
				aggCoordinates = ObjectStore.Get<Aggregate<IfcParameterValue>>((long) aggCoordinatesLabel);
			}
		}			
    }
}
