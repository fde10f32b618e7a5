/*
 * Exposes a non-nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcJunctionBoxType : IfcFlowFittingType
	{
		#region Explicit attribute properties
		public IfcJunctionBoxTypeEnum /*IfcJunctionBoxTypeEnum*/ PredefinedType
		{
		  // Null, an empty or unknown name, or any other type reads as DATA, so unset and explicit
		  // DATA look alike.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcJunctionBoxTypeEnum), t))  return (IfcJunctionBoxTypeEnum)Enum.Parse(typeof(IfcJunctionBoxTypeEnum), (string)t); if (t is IfcJunctionBoxTypeEnum)  return (IfcJunctionBoxTypeEnum)t; else return IfcJunctionBoxTypeEnum.DATA; }
		  set { this.SetAttribute<IfcJunctionBoxTypeEnum>(/*IfcJunctionBoxTypeEnum*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
