/*
 * Maps the rail type's stored PredefinedType, held either as a member name or as the enum itself,
 * onto IfcRailTypeEnum.
 */
using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRailType
	/// </summary>
	public class IfcRailType : IfcBuiltElementType
	{
		#region Accessors

		/// <summary>
		/// Predefined types of rail type.
		/// </summary>
		public IfcRailTypeEnum PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRailTypeEnum), val))
					return (IfcRailTypeEnum)Enum.Parse(typeof(IfcRailTypeEnum),(string)val);
				else if (val is IfcRailTypeEnum)
					return (IfcRailTypeEnum)val;
				// Unset or unmatched values read as BLADE, so callers cannot tell them from an
				// explicit BLADE.
				return IfcRailTypeEnum.BLADE;
			}
			set
			{
				this.SetAttribute<IfcRailTypeEnum>("PredefinedType", value);
			}
		}

		#endregion
	}
}
