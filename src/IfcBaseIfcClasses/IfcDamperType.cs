/*
 * Uses the same conversion as the damper element, but here the type object's kind is not nullable.
 */
using System.Reflection;
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcDamperType : Ifc.Base.IfcClasses.IfcFlowControllerType
	{

		public IfcDamperTypeEnum PredefinedType
		{
			get
			{
				object e = Attributes["PredefinedType"];
				if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(Ifc.Base.IfcClasses.IfcDamperTypeEnum), e)) 
					return (IfcDamperTypeEnum)Enum.Parse(typeof(Ifc.Base.IfcClasses.IfcDamperTypeEnum), (string)e);
				if (e is Ifc.Base.IfcClasses.IfcDamperTypeEnum) return (Ifc.Base.IfcClasses.IfcDamperTypeEnum)e;
				// An absent, empty or unknown value reads back as BACKDRAFTDAMPER, the fallback
				// fixed in this getter.
				return IfcDamperTypeEnum.BACKDRAFTDAMPER; 
			}
			set { SetAttribute("PredefinedType", value); }
		}

	}
}
