using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// One configuration offered in the settings dialog; one that is not valid for the user is
	/// listed but cannot be chosen.
	/// </summary>
	public class AttributeConfigurationOption
	{
		public AttributeConfigurationOption(IAttributeConfigurationPersisted configuration, bool isSelectable)
		{
			Configuration = configuration;
			IsSelectable = isSelectable;
		}

		public IAttributeConfigurationPersisted Configuration { get; }

		public bool IsSelectable { get; }

		public string Label => Configuration?.Name ?? string.Empty;

		public override string ToString()
		{
			return Label;
		}
	}
}
