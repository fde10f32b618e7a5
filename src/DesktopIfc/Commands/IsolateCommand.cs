/*
 * Two-state isolate toggle for the IFC viewer, enabled while a data source is connected and the
 * viewer view is visible.
 */
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;

namespace Desktop.Ifc.Commands
{
	public class IsolateCommand : ViewCommandBase, ITwoStateCommand
	{
		private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;
		/// <summary>
		/// The pressed state is kept here and never read back from the viewer; each execution flips
		/// it, including when GetIfShown finds no viewer and nothing is toggled.
		/// </summary>
		private bool isPressed;

		public IsolateCommand(Mediator scope, IFrontendExternalDataSourceRegistry dataSourceRegistry,
			IPerspectiveModule module)
			: base(scope, module)
		{
			this.dataSourceRegistry = dataSourceRegistry;
			// The localized title is looked up once here, so the text stays fixed for the lifetime
			// of this instance.
			Title = Languages.Language.GetLang("LANG_ISOLATE");
			RefreshCanExecuteWhen(this.dataSourceRegistry.ConnectionChanged);
			RefreshCanExecuteWhenViewsChange();
		}

		#region Overrides of CommandBase

		/// <inheritdoc />
		public override string Title { get; }

		/// <inheritdoc />
		public bool IsPressed
		{
			get => isPressed;
			set
			{
				isPressed = value;
				OnPropertyChanged(nameof(IsPressed));
			}
		}

		/// <inheritdoc />
		protected override bool CanExecuteCore(object parameter) => dataSourceRegistry.IsConnected && CurrentModule.Views.IsVisible<IfcViewerViewModel>();

		/// <inheritdoc />
		protected override void ExecuteCore(object parameter)
		{
			CurrentModule.Views.GetIfShown<IfcViewerViewModel>()?.NavigationHandler.ToggleIsolate();
			IsPressed = !IsPressed;
		}

		/// <inheritdoc />
		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		#endregion
	}
}
