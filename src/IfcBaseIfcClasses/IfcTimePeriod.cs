using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	IfcTimePeriod defines a period of time by its starting and ending time.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctimeperiod.htm
    /// </summary>
     
	public class IfcTimePeriod : Instance
    {		
		/// <summary>
		/// 	Starting time of the period.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTime.
		///</value>
        public IfcTime StartTime {
			// Times are stored and returned as strings; this class does not compare StartTime with
			// EndTime.
			get { 
					return (IfcTime)(string)Attributes["StartTime"];
			}
			set { 
					this.SetAttribute("StartTime", (string)value);
			}
		}
		
		/// <summary>
		/// 	Ending time of the period.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTime.
		///</value>
        public IfcTime EndTime {
			get { 
					return (IfcTime)(string)Attributes["EndTime"];
			}
			set { 
					this.SetAttribute("EndTime", (string)value);
			}
		}
		

    }
}
