using System.Windows;
using Desktop.Common.AttributeConfiguration;
using Frontend.Controls.WPF.AttributePicker;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The window of the attribute configuration editor (AttributeConfigurationEditViewModel, its
	/// DataContext). Closing it with its X button runs the view model's CloseFromXButtonCommand.
	/// </summary>
	public partial class AttributeConfigurationEditWindow : Window
	{
		public AttributeConfigurationEditWindow()
		{
			InitializeComponent();
			Closing += (sender, args) => (DataContext as AttributeConfigurationEditViewModel)?.CloseFromXButtonCommand.Execute(null);
		}

		/// <summary>
		/// The tree's selection is the picker's selection, which the editor follows.
		/// </summary>
		private void OnAttributeSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if ((DataContext as AttributeConfigurationEditViewModel)?.GaltenixAttributesViewModel is EmbeddableAttributePickerViewModel picker)
			{
				picker.SelectedItem = e.NewValue as ILabeledItem;
			}
		}
	}
}
