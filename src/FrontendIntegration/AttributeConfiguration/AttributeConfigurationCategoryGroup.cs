using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure.Notification;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The configurations limited to the same categories, as the settings dialog shows them: one
	/// row labelled with the categories and the configuration chosen for them.
	/// </summary>
	public class AttributeConfigurationCategoryGroup : ObservableObject, IAttributeConfigurationCategoryGroup
	{
		private AttributeConfigurationOption currentSelectionOption;
		private bool isLast;
		private IEnumerable<IIdentifier> categoryIdentifiers;

		public AttributeConfigurationCategoryGroup(ICategoryConfigurationGroup categoryConfigurationGroup, IEnumerable<AttributeConfigurationOption> options)
		{
			CategoryConfigurationGroup = categoryConfigurationGroup;
			Options = options.ToList();
			categoryIdentifiers = categoryConfigurationGroup.Categories.ToList();
		}

		public ICategoryConfigurationGroup CategoryConfigurationGroup { get; }

		/// <summary>
		/// The categories of the row: the group's, until the user picks others.
		/// </summary>
		public IEnumerable<IIdentifier> CategoryIdentifiers
		{
			get { return categoryIdentifiers; }
			set
			{
				categoryIdentifiers = value;
				Notify();
				Notify(nameof(Label));
			}
		}

		/// <summary>
		/// The categories, e.g. "IfcWall, IfcDoor#Fire door".
		/// </summary>
		public string Label => string.Join(", ", CategoryIdentifiers.Select(category => category.Key));

		public IList<AttributeConfigurationOption> Options { get; }

		public AttributeConfigurationOption CurrentSelectionOption
		{
			get { return currentSelectionOption; }
			set { SetProperty(ref currentSelectionOption, value); }
		}

		/// <summary>
		/// Whether this is the last row of its list.
		/// </summary>
		public bool IsLast
		{
			get { return isLast; }
			set { SetProperty(ref isLast, value); }
		}
	}
}
