using System.Linq;
using System;
using System.Collections.Generic;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	IfcTimeSeriesValue defines the list of values being referenced to a particular        point of time.          NOTE        &amp;#160;&amp;#160;The referenced value can either be the measured variable, or it might be another time series or a schedule in the future.<br />HISTORY&amp;#160;&amp;#160;New entity in IFC4.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctimeseriesvalue.htm
    /// </summary>
     
	public class IfcTimeSeriesValue : Instance
    {		
		/// <summary>
		/// Values are untyped because IfcMetricValueSelect mixes measures and references; list
		/// order matters.
		/// </summary>
		private Aggregate<object>	aggListValues;
		
		/// <summary>
		/// 	List of values to be referenced at one time step. Order of the list items defines the exact meaning of the list of values. An external reference can be (better should be) provided via HasExternalReference to describe the meaning of the value in case multiple values are defined.
		/// </summary>
        ///
        ///<value>
		/// 	A list of IfcMetricValueSelect.
		///</value>
        public Aggregate<object> ListValues {
			get { 
					EnsureLoaded();
					if (this.aggListValues == null) return null;
					return ObjectStore.Get<Aggregate<object>>(aggListValues);
			}

			set {
					ObjectStore.SetAggregateAttribute<object>(this, "ListValues", value);
					this.aggListValues = value;
			}
		}
		

		
		
		
		/// <summary>
		/// Does not call base.LoadValues; only the ListValues column is read.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

		    var columns = row.Table.Columns;	
			Nullable<long> aggListValuesLabel = null;

			if (columns.Contains("ListValues")){
			    aggListValuesLabel = row.Field<Nullable<long>>("ListValues");
			}
            if (aggListValuesLabel != null) {
				aggListValues = ObjectStore.Get<Aggregate<object>>((long) aggListValuesLabel);
			}
		}			
    }
}
