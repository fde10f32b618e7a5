/*
 * Exposes a nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcKerb : IfcBuiltElement
	{
		#region Explicit attribute properties
		public IfcKerbTypeEnum? /*IfcKerbTypeEnum*/ PredefinedType
		{
		  // Anything but an exact member name or a boxed enum, such as "" or "FOO", reads as null.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcKerbTypeEnum), t))  return (IfcKerbTypeEnum)Enum.Parse(typeof(IfcKerbTypeEnum), (string)t); if (t is IfcKerbTypeEnum)  return (IfcKerbTypeEnum?)t; else return null; }
		  set { this.SetAttribute<IfcKerbTypeEnum?>(/*IfcKerbTypeEnum?*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
