/*
 * Exposes a nullable enum attribute, PredefinedType, kept in the generic Attributes table.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcInterceptor : IfcFlowTreatmentDevice
	{
		#region Explicit attribute properties
		public IfcInterceptorTypeEnum? /*IfcInterceptorTypeEnum*/ PredefinedType
		{
		  // Accepts either a member name as a string or a boxed enum. The string must match a name
		  // exactly, so "" or an unknown name such as "FOO" yields null.
		  get { object t = Attributes["PredefinedType"]; if (t is string && !string.IsNullOrEmpty((string)t) && Enum.IsDefined(typeof(IfcInterceptorTypeEnum), t))  return (IfcInterceptorTypeEnum)Enum.Parse(typeof(IfcInterceptorTypeEnum), (string)t); if (t is IfcInterceptorTypeEnum)  return (IfcInterceptorTypeEnum?)t; else return null; }
		  set { this.SetAttribute<IfcInterceptorTypeEnum?>(/*IfcInterceptorTypeEnum?*/"PredefinedType", value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
