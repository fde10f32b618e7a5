/*
 * Reads and writes the kind of a curtain wall type from the attribute bag; unlike the element
 * class, this property is not nullable.
 */
using System.Reflection;
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcCurtainWallType : Ifc.Base.IfcClasses.IfcBuiltElementType
	{

		public IfcCurtainWallTypeEnum PredefinedType
		{
			get
			{
				object e = Attributes["PredefinedType"];
				if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(Ifc.Base.IfcClasses.IfcCurtainWallTypeEnum), e)) 
					return (IfcCurtainWallTypeEnum)Enum.Parse(typeof(Ifc.Base.IfcClasses.IfcCurtainWallTypeEnum), (string)e);
				if (e is Ifc.Base.IfcClasses.IfcCurtainWallTypeEnum) return (Ifc.Base.IfcClasses.IfcCurtainWallTypeEnum)e;
				// An absent, empty or unrecognised stored value reads back as USERDEFINED, so it
				// looks the same as an explicit USERDEFINED.
				return IfcCurtainWallTypeEnum.USERDEFINED; 
			}
			set { SetAttribute("PredefinedType", value); }
		}

	}
}
