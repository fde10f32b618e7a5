/*
 * Exposes a mechanical fastener's nominal diameter, nominal length and optional predefined type,
 * all stored in the Attributes table.
 */
using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMechanicalFastener : IfcElementComponent
	{
		    
		public IfcPositiveLengthMeasure NominalDiameter { get { return (IfcPositiveLengthMeasure)(Double?)Attributes["NominalDiameter"]; } set { SetAttribute("NominalDiameter", (Double?)value); } }

		public IfcPositiveLengthMeasure NominalLength { get { return (IfcPositiveLengthMeasure)(Double?)Attributes["NominalLength"]; } set { SetAttribute("NominalLength", (Double?)value); } }

		/// <summary>
		/// A non-empty string is parsed only when Enum.IsDefined finds an exact, case-sensitive
		/// member name. A value already stored as the enum, as the setter writes it, is returned
		/// directly, and anything else yields null.
		/// </summary>
		public IfcMechanicalFastenerTypeEnum? PredefinedType { get { if (Attributes["PredefinedType"] is String && !String.IsNullOrEmpty((String)Attributes["PredefinedType"]) && Enum.IsDefined(typeof(IfcMechanicalFastenerTypeEnum), Attributes["PredefinedType"])) return (IfcMechanicalFastenerTypeEnum)Enum.Parse(typeof(IfcMechanicalFastenerTypeEnum), (String)Attributes["PredefinedType"]); if (Attributes["PredefinedType"] is IfcMechanicalFastenerTypeEnum) return (IfcMechanicalFastenerTypeEnum)Attributes["PredefinedType"]; return null; } set { SetAttribute("PredefinedType", value); } }
	}
}
