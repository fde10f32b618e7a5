/*
 * Exposes a non-nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcLaborResourceType : IfcConstructionResourceType
	{
		#region Explicit attribute properties
		public IfcLaborResourceTypeEnum /*IfcLaborResourceTypeEnum*/ PredefinedType
		{
		  // Null, an empty or unknown name, or any other type reads as ADMINISTRATION, so an unset
		  // value and an explicit ADMINISTRATION look the same.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcLaborResourceTypeEnum), t))  return (IfcLaborResourceTypeEnum)Enum.Parse(typeof(IfcLaborResourceTypeEnum), (string)t); if (t is IfcLaborResourceTypeEnum)  return (IfcLaborResourceTypeEnum)t; else return IfcLaborResourceTypeEnum.ADMINISTRATION; }
		  set { this.SetAttribute<IfcLaborResourceTypeEnum>(/*IfcLaborResourceTypeEnum*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
