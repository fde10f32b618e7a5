using System.Windows;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The window of the attribute configuration settings dialog (AttributeConfigurationSelectionViewModel,
	/// its DataContext). No layout of it is in the sources: it is a plain window.
	/// </summary>
	public class AttributeConfigurationSelectionWindow : Window
	{
	}
}
