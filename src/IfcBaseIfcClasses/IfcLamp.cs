/*
 * Exposes a nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcLamp : IfcFlowTerminal
	{
		#region Explicit attribute properties
		public IfcLampTypeEnum? /*IfcLampTypeEnum*/ PredefinedType
		{
		  // Anything but an exact member name or a boxed enum, such as "" or "FOO", reads as null.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcLampTypeEnum), t))  return (IfcLampTypeEnum)Enum.Parse(typeof(IfcLampTypeEnum), (string)t); if (t is IfcLampTypeEnum)  return (IfcLampTypeEnum?)t; else return null; }
		  set { this.SetAttribute<IfcLampTypeEnum?>(/*IfcLampTypeEnum?*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
