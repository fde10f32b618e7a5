/*
 * Gives a liquid terminal an optional predefined type, decoded from a stored member name or enum
 * value.
 */
namespace Ifc.Base.IfcClasses
{
	using System;

	public class IfcLiquidTerminal : IfcFlowTerminal
	{
		public IfcLiquidTerminalTypeEnum? PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				string text = val as string;
				if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcLiquidTerminalTypeEnum), text))
				{
					return (IfcLiquidTerminalTypeEnum)Enum.Parse(typeof(IfcLiquidTerminalTypeEnum), text);
				}
				if (val is IfcLiquidTerminalTypeEnum)
				{
					return (IfcLiquidTerminalTypeEnum)val;
				}
				// A null, empty or unmatched value, such as a name in different case, reads as
				// null.
				return null;
			}
			set { this.SetAttribute<IfcLiquidTerminalTypeEnum?>("PredefinedType", value); }
		}
	}
}
