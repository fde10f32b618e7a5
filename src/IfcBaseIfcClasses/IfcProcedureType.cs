/*
 * Reads the type's predefined procedure kind from the Attributes map, accepting either an enum
 * value or its exact name as a string.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcProcedureType.
	/// </summary>
	public class IfcProcedureType : IfcTypeProcess
	{

		/// <summary>
		/// IfcProcedureType.PredefinedType
		/// </summary>
		public IfcProcedureTypeEnum PredefinedType {
			get {
		                object attr = Attributes["PredefinedType"];
		                if (attr is String) {
		                	if (String.IsNullOrEmpty((String)attr))
		                    	return IfcProcedureTypeEnum.ADVICE_CAUTION;
		                    if (Enum.IsDefined(typeof(IfcProcedureTypeEnum), attr))
		                    	return (IfcProcedureTypeEnum) Enum.Parse(typeof(IfcProcedureTypeEnum), (String)attr);
		                }
		                if (attr is IfcProcedureTypeEnum)
			            	return (IfcProcedureTypeEnum)attr;
			            // Where the property on IfcProcedure returns null, this non-nullable one
			            // falls back to ADVICE_CAUTION. The fallback applies to empty strings,
			            // unknown names and non-enum values alike.
			            return IfcProcedureTypeEnum.ADVICE_CAUTION;
			}
			set {
				SetAttribute("PredefinedType", value);
			}
		}
	}
	// IFCPROCEDURETYPE

}
