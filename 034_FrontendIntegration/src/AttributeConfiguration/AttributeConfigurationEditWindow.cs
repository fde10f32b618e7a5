using System.Windows;
using Frontend.WPF.ViewModels;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The window of the attribute configuration editor (AttributeConfigurationEditViewModel, its
	/// DataContext). No layout of it is in the sources: it is a plain window. Closing it closes its
	/// view model, which then writes back what the editor holds.
	/// </summary>
	public class AttributeConfigurationEditWindow : Window
	{
		public AttributeConfigurationEditWindow()
		{
			Closing += (sender, args) => (DataContext as ViewModel)?.Close();
		}
	}
}
