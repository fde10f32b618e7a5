/*
 * A report menu can be visible when any item can be, and is enabled when any item is visible.
 */
using Desktop.Common.Toolbar.Controls;
using System.Linq;

namespace Desktop.Reports.Toolbar
{
	public abstract class ReportMenuItemProviderBase : MenuItemProviderBase
	{
		/// <summary>
		/// Cast throws if an item is not a toolbar button view model, and an empty menu yields
		/// false for both properties.
		/// </summary>
		public override bool CanBeVisible => MenuItems.Cast<IToolbarButtonViewModel>().Any(a => a.CanBeVisible);

		public override bool IsEnabled => MenuItems.Cast<IToolbarButtonViewModel>().Any(a => a.IsVisible);
	}
}
