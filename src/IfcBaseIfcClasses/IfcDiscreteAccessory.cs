/*
 * Exposes the optional PredefinedType of a discrete accessory through the inherited Attributes
 * store. The getter accepts either a member name as text or an already typed enum value, and
 * returns null when neither is present.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDiscreteAccessory
	 SUBTYPE OF (IfcElementComponent);
	  PredefinedType : OPTIONAL IfcDiscreteAccessoryTypeEnum;
	END_ENTITY;
	*/	

	public class IfcDiscreteAccessory : IfcElementComponent  {
		public IfcDiscreteAccessoryTypeEnum? PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDiscreteAccessoryTypeEnum), sValue)) 
					return (IfcDiscreteAccessoryTypeEnum)Enum.Parse(typeof(IfcDiscreteAccessoryTypeEnum),(string) Attributes["PredefinedType"]);
				if (value is IfcDiscreteAccessoryTypeEnum) return (IfcDiscreteAccessoryTypeEnum)value;
				return null;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
	}
	
}
