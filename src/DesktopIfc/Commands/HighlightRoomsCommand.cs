/*
 * Counterpart of HighlightOccurrencesCommand that switches the IFC viewer to RoomOccursIn
 * highlighting; it shares the viewer-highlight-occurrences preference but stores and reads it
 * inverted.
 */
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.Integration.ConnectionStatus;
using Language = Languages.Language;

namespace Desktop.Ifc.Commands
{
	public class HighlightRoomsCommand : HighlightCommandBase
	{
		private readonly IUserPreferenceService preferences;

		public HighlightRoomsCommand(Mediator scope, IFrontendExternalDataSourceRegistry dataSourceRegistry,
			IPerspectiveModule module, IUserPreferenceService preferences)
			: base(scope, dataSourceRegistry, module)
		{
			this.preferences = preferences;
		}

		public override string Title => Language.GetLang("LANG_HIGHLIGHT_ROOMS");

		/// <summary>
		/// Enabled only while connected, with the viewer visible and in Item mode, so for a shown
		/// viewer in either of the two modes exactly one of the two highlight commands is enabled.
		/// </summary>
		protected override bool CanExecuteCore(object parameter) => DataSourceRegistry.IsConnected
			&& CurrentModule.Views.IsVisible<IfcViewerViewModel>()
			&& CurrentModule.Views.GetIfShown<IfcViewerViewModel>()?.EventHandler.HighlightArticleOption ==
			BaseIfcViewerEventHandler.HighlightOccurrenceOption.Item;

		protected override void ExecuteCore(object parameter)
		{
			IsPressed = !IsPressed;
		}

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		protected override void SetCurrentValue(bool shouldHighlightRooms)
		{
			// Inverts before storing: pressing rooms (true) saves false under the occurrences key,
			// and GetShouldRoomsBeHighlighted negates that back to true.
			var shouldHighlightOccurrences = !shouldHighlightRooms;
			preferences.SetUserProjectPreferenceValue("viewer-highlight-occurrences", shouldHighlightOccurrences);
			var ifcViewerViewModel = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			if (ifcViewerViewModel != null)
			{
				// The viewer switches to RoomOccursIn and drops its current highlights before a
				// focused selection is repeated.
				ifcViewerViewModel.EventHandler.HighlightArticleOption =
					BaseIfcViewerEventHandler.HighlightOccurrenceOption.RoomOccursIn;
				ifcViewerViewModel.NavigationHandler.ClearHighlightedAndColoredObjects();
				RepeatOccurrenceSelectionIfFocused();
			}
		}

		/// <summary>
		/// A shown viewer's mode decides; otherwise the inverted preference answers, which is false
		/// by default because the stored default is true.
		/// </summary>
		protected override bool GetCurrentValue()
		{
			bool shouldRoomsBeHighlighted = GetShouldRoomsBeHighlighted();

			var viewer = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			if (viewer == null)
				return shouldRoomsBeHighlighted;

			return viewer.EventHandler.HighlightArticleOption ==
				BaseIfcViewerEventHandler.HighlightOccurrenceOption.RoomOccursIn;
		}

		private bool GetShouldRoomsBeHighlighted() =>
			!preferences.GetPreferenceBool("viewer-highlight-occurrences", true);
	}
}
