/*
 * Reads and writes an optional curtain wall kind, stored in the inherited attribute bag either as
 * a member name or as a boxed enum value.
 */
using System.Reflection;
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcCurtainWall : Ifc.Base.IfcClasses.IfcBuiltElement
	{

		public IfcCurtainWallTypeEnum? PredefinedType
		{
			get
			{
				object e = Attributes["PredefinedType"];
				if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(Ifc.Base.IfcClasses.IfcCurtainWallTypeEnum), e)) 
					return (IfcCurtainWallTypeEnum)Enum.Parse(typeof(Ifc.Base.IfcClasses.IfcCurtainWallTypeEnum), (string)e);
				if (e is Ifc.Base.IfcClasses.IfcCurtainWallTypeEnum) return (Ifc.Base.IfcClasses.IfcCurtainWallTypeEnum)e;
				// Null covers a missing entry, an empty string and a name that is not a member.
				return null; 
			}
			set { SetAttribute("PredefinedType", value); }
		}

	}
}
