/*
 * Gives a light fixture an optional predefined type, read back from the Attributes map as either a
 * member name or an enum value.
 */
namespace Ifc.Base.IfcClasses
{
	using System;

	public class IfcLightFixture : IfcFlowTerminal
	{
		public IfcLightFixtureTypeEnum? PredefinedType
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
				// Null, empty, or a name that does not match a member exactly (case counts) gives
				// null.
				return null;
			}
			set { this.SetAttribute<IfcLightFixtureTypeEnum?>("PredefinedType", value); }
		}
	}
}
