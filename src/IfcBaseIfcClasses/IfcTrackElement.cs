using System.Linq;
using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	Occurrence of a track, a way or course along which something moves, especially a continuous            railroad line or railway track consisting of spaced sleepers with a steel rail fixed            along each side. An element can be a curve or a switch used for all forms of trackbound            vehicles, but also for non-vehicular transport such as pedestrians or animals.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctrackelement.htm
    /// </summary>
     
	public class IfcTrackElement : IfcBuiltElement
    {		
    /// <summary>
		/// 	Predefined types of track element from which      the type required may be set.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTrackElementTypeEnum.
		///</value>
        public System.Nullable<IfcTrackElementTypeEnum> PredefinedType {
			// Nullable, unlike IfcTrackElementType: an unset or unknown value reads as null rather
			// than a default member.
			get { 
					object value = Attributes["PredefinedType"];
					if (value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcTrackElementTypeEnum), value))
						return ((IfcTrackElementTypeEnum) Enum.Parse(typeof(IfcTrackElementTypeEnum), (string)value));
					else if ( value is IfcTrackElementTypeEnum)
						return (IfcTrackElementTypeEnum) value;
					else 
						return null;
			}
			set { 
					this.SetAttribute("PredefinedType", value);
			}
		}
		

    }
}
