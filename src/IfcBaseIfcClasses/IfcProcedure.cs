/*
 * Reads a procedure's predefined type from the Attributes map. It accepts either a stored enum
 * value or the enum name as a string. Empty strings, unknown names and values of any other type
 * give null.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcProcedure.
	/// </summary>
	public class IfcProcedure : IfcProcess
	{

		/// <summary>
		/// IfcProcedure.PredefinedType
		/// </summary>
		public IfcProcedureTypeEnum? PredefinedType {
			get {
		                object attr = Attributes["PredefinedType"];
		                if (attr is String) {
		                	if (String.IsNullOrEmpty((String)attr))
		                    	return null;
		                    // Enum.IsDefined matches the name exactly, so a string that differs in
		                    // case returns null instead of being parsed.
		                    if (Enum.IsDefined(typeof(IfcProcedureTypeEnum), attr))
		                    	return (IfcProcedureTypeEnum) Enum.Parse(typeof(IfcProcedureTypeEnum), (String)attr);
		                }
		                if (attr is IfcProcedureTypeEnum)
			            	return (IfcProcedureTypeEnum)attr;
			            return null;
			}
			set {
				SetAttribute("PredefinedType", value);
			}
		}
	}
	// IFCPROCEDURE

}
