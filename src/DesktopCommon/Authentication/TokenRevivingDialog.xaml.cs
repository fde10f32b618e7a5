/*
 * Code-behind for the token-reviving dialog window, created with the given window as owner.
 */
using Frontend.WPF.Dialogs;
using Frontend.WPF.View;
using System.Windows;

namespace Desktop.Common.Authentication
{
	/// <summary>
	/// Interaction logic for TokenRevivingDialog.xaml
	/// </summary>
	public partial class TokenRevivingDialog : DialogWindow, IView
	{
		public TokenRevivingDialog(Window owner) : base(owner)
		{
			InitializeComponent();
		}
	}
}
