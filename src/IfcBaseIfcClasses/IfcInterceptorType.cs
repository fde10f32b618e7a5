/*
 * Exposes a non-nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcInterceptorType : IfcFlowTreatmentDeviceType
	{
		#region Explicit attribute properties
		public IfcInterceptorTypeEnum /*IfcInterceptorTypeEnum*/ PredefinedType
		{
		  // Null, an empty string, an undefined name or any other type all read as CYCLONIC. An
		  // unset value therefore cannot be told apart from an explicit CYCLONIC.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcInterceptorTypeEnum), t))  return (IfcInterceptorTypeEnum)Enum.Parse(typeof(IfcInterceptorTypeEnum), (string)t); if (t is IfcInterceptorTypeEnum)  return (IfcInterceptorTypeEnum)t; else return IfcInterceptorTypeEnum.CYCLONIC; }
		  set { this.SetAttribute<IfcInterceptorTypeEnum>(/*IfcInterceptorTypeEnum*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
