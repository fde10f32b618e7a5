/*
 * Adds an optional LongName label and an optional PredefinedType to a distribution system, both
 * kept in the inherited Attributes store.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionSystem
	 SUBTYPE OF (IfcSystem);
	  LongName : OPTIONAL IfcLabel;
	  PredefinedType : OPTIONAL IfcDistributionSystemEnum;
	END_ENTITY;
	*/	

	public class IfcDistributionSystem : IfcSystem  {
		public IfcLabel LongName {
			get {
				// The explicit string cast throws InvalidCastException if anything other than a
				// string or null is stored under LongName. The conversion to IfcLabel comes after
				// that cast.
				return (IfcLabel)(string) Attributes["LongName"];
			}
			set {
				 SetAttribute("LongName", (string) value);
			}
		}
		public IfcDistributionSystemEnum? PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				// Decodes exactly like the port's SystemType over the same enum, returning null
				// when nothing usable is stored.
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDistributionSystemEnum), sValue)) 
					return (IfcDistributionSystemEnum)Enum.Parse(typeof(IfcDistributionSystemEnum),(string) Attributes["PredefinedType"]);
				if (value is IfcDistributionSystemEnum) return (IfcDistributionSystemEnum)value;
				return null;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
	}
	
}
