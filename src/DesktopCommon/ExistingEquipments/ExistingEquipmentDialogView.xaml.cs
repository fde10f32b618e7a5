/*
 * Code-behind for the dialog window: once loaded, it asks WPF to move keyboard focus forward to
 * the next focusable element.
 */
namespace Desktop.Common.ExistingEquipments
{
	using Frontend.WPF.Dialogs;
	using Infrastructure.UI.WPF.Extensions;
	using System.Windows;
	using System.Windows.Input;

	/// <inheritdoc cref="DialogWindow" />
	public partial class ExistingEquipmentDialogView
	{
		public ExistingEquipmentDialogView()
		{
			this.InitializeComponent();

			this.Loaded += delegate
			{
				this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
			};
		}

	}
}
