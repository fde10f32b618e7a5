/*
 * Exposes a non-nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcKerbType : IfcBuiltElementType
	{
		#region Explicit attribute properties
		public IfcKerbTypeEnum /*IfcKerbTypeEnum*/ PredefinedType
		{
		  // Null, an empty or unknown name, or any other type reads as USERDEFINED, so unset and
		  // explicit USERDEFINED look alike.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcKerbTypeEnum), t))  return (IfcKerbTypeEnum)Enum.Parse(typeof(IfcKerbTypeEnum), (string)t); if (t is IfcKerbTypeEnum)  return (IfcKerbTypeEnum)t; else return IfcKerbTypeEnum.USERDEFINED; }
		  set { this.SetAttribute<IfcKerbTypeEnum>(/*IfcKerbTypeEnum*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
