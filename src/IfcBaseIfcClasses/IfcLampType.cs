/*
 * Exposes a non-nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcLampType : IfcFlowTerminalType
	{
		#region Explicit attribute properties
		public IfcLampTypeEnum /*IfcLampTypeEnum*/ PredefinedType
		{
		  // Null, an empty or unknown name, or any other type reads as COMPACTFLUORESCENT, so
		  // unset and explicit values look alike.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcLampTypeEnum), t))  return (IfcLampTypeEnum)Enum.Parse(typeof(IfcLampTypeEnum), (string)t); if (t is IfcLampTypeEnum)  return (IfcLampTypeEnum)t; else return IfcLampTypeEnum.COMPACTFLUORESCENT; }
		  set { this.SetAttribute<IfcLampTypeEnum>(/*IfcLampTypeEnum*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
