using System.Windows;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The window of the attribute configuration settings dialog (AttributeConfigurationSelectionViewModel,
	/// its DataContext).
	/// </summary>
	public partial class AttributeConfigurationSelectionWindow : Window
	{
		public AttributeConfigurationSelectionWindow()
		{
			InitializeComponent();
		}
	}
}
