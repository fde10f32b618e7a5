/*
 * Type-level counterpart of the discrete accessory, where PredefinedType is required. The getter
 * decodes stored text or a boxed enum like the occurrence class does, but never returns null.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDiscreteAccessoryType
	 SUBTYPE OF (IfcElementComponentType);
	  PredefinedType : IfcDiscreteAccessoryTypeEnum;
	END_ENTITY;
	*/	

	public class IfcDiscreteAccessoryType : IfcElementComponentType  {
		public IfcDiscreteAccessoryTypeEnum PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDiscreteAccessoryTypeEnum), sValue)) 
					return (IfcDiscreteAccessoryTypeEnum)Enum.Parse(typeof(IfcDiscreteAccessoryTypeEnum),(string) Attributes["PredefinedType"]);
				if (value is IfcDiscreteAccessoryTypeEnum) return (IfcDiscreteAccessoryTypeEnum)value;
				// Any value that is absent, empty or unrecognised falls back to ANCHORPLATE. For
				// example, the text "anchorplate" fails the case-sensitive name check and lands
				// here.
				return IfcDiscreteAccessoryTypeEnum.ANCHORPLATE;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
	}
	
}
