/*
 * Gives a light fixture type a non-null predefined type, parsed from a stored member name or taken
 * from a stored enum value.
 */
namespace Ifc.Base.IfcClasses
{
	using System;

	public class IfcLightFixtureType : IfcFlowTerminalType
	{
		public IfcLightFixtureTypeEnum PredefinedType
		{
			get
			{
				object val = this.Attributes["PredefinedType"];
				string text = val as string;
				if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcLightFixtureTypeEnum), text))
				{
					return (IfcLightFixtureTypeEnum)Enum.Parse(typeof(IfcLightFixtureTypeEnum), text);
				}
				if (val is IfcLightFixtureTypeEnum)
				{
					return (IfcLightFixtureTypeEnum)val;
				}
				// Anything else, including null, a numeric string or a differently cased name,
				// falls back to DIRECTIONSOURCE instead of null.
				return IfcLightFixtureTypeEnum.DIRECTIONSOURCE;
			}
			set { this.SetAttribute<IfcLightFixtureTypeEnum>("PredefinedType", value); }
		}
	}
}
