using System.Linq;
using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	Type definition of a track element, giving the common characteristics of track element occurrences.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctrackelementtype.htm
    /// </summary>
     
	public class IfcTrackElementType : IfcBuiltElementType
    {		
		/// <summary>
		/// 	Predefined types of track element type from which      the type required may be set.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTrackElementTypeEnum.
		///</value>
        public IfcTrackElementTypeEnum PredefinedType {
			// Unset or unknown values read as BLOCKINGDEVICE, so a missing type cannot be told
			// apart from a real BLOCKINGDEVICE.
			get { 
					object value = Attributes["PredefinedType"];
					if (value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcTrackElementTypeEnum), value))
						return (IfcTrackElementTypeEnum) Enum.Parse(typeof(IfcTrackElementTypeEnum), (string)value);
					else if ( value is IfcTrackElementTypeEnum)
						return (IfcTrackElementTypeEnum) value;
					else 
						return (IfcTrackElementTypeEnum)IfcTrackElementTypeEnum.BLOCKINGDEVICE;
			}
			set { 
					this.SetAttribute("PredefinedType", value);
			}
		}
		

    }
}
