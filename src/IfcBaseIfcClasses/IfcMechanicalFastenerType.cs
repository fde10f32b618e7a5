/*
 * Exposes the predefined type, nominal diameter and nominal length of a mechanical fastener type
 * from the Attributes table.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMechanicalFastenerType : IfcElementComponentType
	{
		/// <summary>
		/// Unlike the occurrence class, the result is not nullable: any unset, empty or unmatched
		/// value falls back to ANCHORBOLT. A stored lowercase string such as anchorbolt fails the
		/// exact match and also returns ANCHORBOLT, so the fallback cannot be told apart from an
		/// explicit setting.
		/// </summary>
		public IfcMechanicalFastenerTypeEnum PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMechanicalFastenerTypeEnum), Attributes["PredefinedType"])) return (IfcMechanicalFastenerTypeEnum)Enum.Parse(typeof(IfcMechanicalFastenerTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMechanicalFastenerTypeEnum) return (IfcMechanicalFastenerTypeEnum)Attributes["PredefinedType"]; return IfcMechanicalFastenerTypeEnum.ANCHORBOLT; } set { SetAttribute("PredefinedType", value); } }
		    
		public IfcPositiveLengthMeasure NominalDiameter { get { return (IfcPositiveLengthMeasure)(Double?)Attributes["NominalDiameter"]; } set { SetAttribute("NominalDiameter", (Double?)value); } }

		public IfcPositiveLengthMeasure NominalLength { get { return (IfcPositiveLengthMeasure)(Double?)Attributes["NominalLength"]; } set { SetAttribute("NominalLength", (Double?)value); } }
	}
}
