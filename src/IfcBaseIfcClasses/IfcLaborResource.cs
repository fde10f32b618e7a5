/*
 * Exposes a nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcLaborResource : IfcConstructionResource
	{
		#region Explicit attribute properties
		public IfcLaborResourceTypeEnum? /*IfcLaborResourceTypeEnum*/ PredefinedType
		{
		  // Anything but an exact member name or a boxed enum, for example "" or "FOO", reads as
		  // null.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcLaborResourceTypeEnum), t))  return (IfcLaborResourceTypeEnum)Enum.Parse(typeof(IfcLaborResourceTypeEnum), (string)t); if (t is IfcLaborResourceTypeEnum)  return (IfcLaborResourceTypeEnum?)t; else return null; }
		  set { this.SetAttribute<IfcLaborResourceTypeEnum?>(/*IfcLaborResourceTypeEnum?*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
