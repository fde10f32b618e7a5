using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	An IfcTextureCoordinateGenerator defines the          information about the parameterization of texture image defined          by a function, given as list of parameters.          NOTE&amp;#160;&amp;#160;IfcTextureCoordinateGenerator may be reused by different implementors through those agreements defined in an implementor agreement (e.g. capability sets).
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctexturecoordinategenerator.htm
    /// </summary>
     
	public class IfcTextureCoordinateGenerator : IfcTextureCoordinate
    {		
		
		/// <summary>
		/// The parameter set is held as the aggregate fetched at load time.
		/// </summary>
		private Aggregate<IfcReal>	aggParameter;
		
		/// <summary>
		/// 	A label that identifies the generator.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcLabel.
		///</value>
        public IfcLabel Mode {
			// Mode is only a label; this class does not check it against the parameter count.
			get { 
					return (IfcLabel)(string)Attributes["Mode"];
			}
			set { 
					this.SetAttribute("Mode", (string)value);
			}
		}
		
		/// <summary>
		/// 	The set of parameter values to be passed to the generator function.
		/// </summary>
        ///
        ///<value>
		/// 	A set of IfcReal.
		///</value>
        public Aggregate<IfcReal> Parameter {
			// Returns null when no Parameter aggregate was stored, after forcing the row to load.
			get { 
					EnsureLoaded();
					if (this.aggParameter == null) return null;
					return ObjectStore.Get<Aggregate<IfcReal>>(aggParameter);
			}

			set {
					ObjectStore.SetAggregateAttribute<IfcReal>(this, "Parameter", value);
					this.aggParameter = value;
			}
		}
		

		
		
		
		/// <summary>
		/// Calls the base load first so Maps is filled as well as Parameter.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

					base.LoadValues(row);
		    var columns = row.Table.Columns;	
			Nullable<long> aggParameterLabel = null;

			if (columns.Contains("Parameter")){
			    aggParameterLabel = row.Field<Nullable<long>>("Parameter");
			}
            if (aggParameterLabel != null) {
				aggParameter = ObjectStore.Get<Aggregate<IfcReal>>((long) aggParameterLabel);
			}
		}			
    }
}
