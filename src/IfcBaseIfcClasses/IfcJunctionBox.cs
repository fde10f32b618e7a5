/*
 * Exposes a nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcJunctionBox : IfcFlowFitting
	{
		#region Explicit attribute properties
		public IfcJunctionBoxTypeEnum? /*IfcJunctionBoxTypeEnum*/ PredefinedType
		{
		  // An empty string, an undefined name, null or any other type yields null. Only an exact
		  // member name or a boxed enum gives a value.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcJunctionBoxTypeEnum), t))  return (IfcJunctionBoxTypeEnum)Enum.Parse(typeof(IfcJunctionBoxTypeEnum), (string)t); if (t is IfcJunctionBoxTypeEnum)  return (IfcJunctionBoxTypeEnum?)t; else return null; }
		  set { this.SetAttribute<IfcJunctionBoxTypeEnum?>(/*IfcJunctionBoxTypeEnum?*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
