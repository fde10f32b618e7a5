/*
 * Reads and writes an optional damper kind from the attribute bag, accepting either a stored
 * member name or a boxed enum value.
 */
using System.Reflection;
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcDamper : Ifc.Base.IfcClasses.IfcFlowController
	{

		public IfcDamperTypeEnum? PredefinedType
		{
			get
			{
				object e = Attributes["PredefinedType"];
				if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(Ifc.Base.IfcClasses.IfcDamperTypeEnum), e)) 
					return (IfcDamperTypeEnum)Enum.Parse(typeof(Ifc.Base.IfcClasses.IfcDamperTypeEnum), (string)e);
				if (e is Ifc.Base.IfcClasses.IfcDamperTypeEnum) return (Ifc.Base.IfcClasses.IfcDamperTypeEnum)e;
				// Null for an absent, empty or unknown value.
				return null; 
			}
			set { SetAttribute("PredefinedType", value); }
		}

	}
}
