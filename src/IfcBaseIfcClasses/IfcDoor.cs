/*
 * Describes a door with optional overall height and width, a predefined type, an operation type
 * and a free-text operation label, each under its own key in the inherited Attributes store.
 * Lengths are kept as nullable doubles and wrapped as IfcPositiveLengthMeasure on read. The two
 * enums decode name text or a boxed enum and otherwise yield null.
 */
using System;
using System.Xml.Serialization;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDoor
	 SUBTYPE OF (IfcBuiltElement);
	  OverallHeight : OPTIONAL IfcPositiveLengthMeasure;
	  OverallWidth : OPTIONAL IfcPositiveLengthMeasure;
	  PredefinedType : OPTIONAL IfcDoorTypeEnum;
	  OperationType : OPTIONAL IfcDoorTypeOperationEnum;
	  UserDefinedOperationType : OPTIONAL IfcLabel;
	END_ENTITY;
	*/	

	public class IfcDoor : IfcBuiltElement  {
		public IfcPositiveLengthMeasure OverallHeight {
			get {
				// Unboxing to double? works only for a stored double or null. A stored int 2100
				// throws InvalidCastException, while a stored 2100.0 reads fine.
				return (IfcPositiveLengthMeasure)(double?) Attributes["OverallHeight"];
			}
			set {
				 // The measure is converted to double? before storing, which matches the unboxing
				 // in the getter.
				 SetAttribute("OverallHeight", (double?) value);
			}
		}
		public IfcPositiveLengthMeasure OverallWidth {
			get {
				return (IfcPositiveLengthMeasure)(double?) Attributes["OverallWidth"];
			}
			set {
				 SetAttribute("OverallWidth", (double?) value);
			}
		}
		public IfcDoorTypeEnum? PredefinedType {
			get {
				object value = Attributes["PredefinedType"];
				string sValue = value as string;
				// Only an exact, case-sensitive member name parses. Other text that is not a boxed
				// IfcDoorTypeEnum yields null.
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDoorTypeEnum), sValue)) 
					return (IfcDoorTypeEnum)Enum.Parse(typeof(IfcDoorTypeEnum),(string) Attributes["PredefinedType"]);
				if (value is IfcDoorTypeEnum) return (IfcDoorTypeEnum)value;
				return null;
			}
			set {
				 SetAttribute("PredefinedType", value);
			}
		}
		public IfcDoorTypeOperationEnum? OperationType {
			get {
				object value = Attributes["OperationType"];
				string sValue = value as string;
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDoorTypeOperationEnum), sValue)) 
					return (IfcDoorTypeOperationEnum)Enum.Parse(typeof(IfcDoorTypeOperationEnum),(string) Attributes["OperationType"]);
				// A value stored through the setter comes back here as a boxed
				// IfcDoorTypeOperationEnum, since a nullable with a value boxes to its underlying
				// enum.
				if (value is IfcDoorTypeOperationEnum) return (IfcDoorTypeOperationEnum)value;
				return null;
			}
			set {
				 SetAttribute("OperationType", value);
			}
		}
		public IfcLabel UserDefinedOperationType {
			get {
				// UserDefinedOperationType is read and written independently of OperationType, and
				// nothing here links the two.
				return (IfcLabel)(string) Attributes["UserDefinedOperationType"];
			}
			set {
				 SetAttribute("UserDefinedOperationType", (string) value);
			}
		}
	}
	
}
