/*
 * Toggles the display of IFC spaces in the shown viewer and keeps its own pressed flag, which
 * flips with each toggle.
 */
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Language = Languages.Language;

namespace Desktop.Ifc.Commands
{
	public class ToggleIfcSpacesCommand : ViewCommandBase, ITwoStateCommand
	{
		private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;

		/// <summary>
		/// A local pressed flag that is never read from the viewer; it starts false and changes
		/// only when a viewer was found to toggle.
		/// </summary>
		private bool isPressed;

		public ToggleIfcSpacesCommand(Mediator scope, IFrontendExternalDataSourceRegistry dataSourceRegistry, IPerspectiveModule module)
			: base(scope, module)
		{
			this.dataSourceRegistry = dataSourceRegistry;
			RefreshCanExecuteWhen(this.dataSourceRegistry.ConnectionChanged);
			RefreshCanExecuteWhenViewsChange();
		}

		/// <summary>
		/// Title follows IsPressed: false gives LANG_HIDE_SPACES and true gives LANG_SHOW_SPACES;
		/// the IsPressed setter raises a change notice only for IsPressed, not for Title.
		/// </summary>
		public override string Title => IsPressed ? Language.GetLang("LANG_SHOW_SPACES") : Language.GetLang("LANG_HIDE_SPACES");
		public bool IsPressed
		{
			get => isPressed;
			set
			{
				isPressed = value;
				OnPropertyChanged(nameof(IsPressed));
			}
		}

		protected override bool CanExecuteCore(object parameter)
			=> dataSourceRegistry.IsConnected && CurrentModule.Views.IsVisible<IfcViewerViewModel>();

		protected override void ExecuteCore(object parameter)
		{
			var viewer = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			if (viewer == null)
				return;

			IsPressed = !IsPressed;
			viewer.NavigationHandler.ToggleShowSpaces();
		}

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
	}
}
