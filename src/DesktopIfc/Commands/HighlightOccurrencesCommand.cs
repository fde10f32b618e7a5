/*
 * Toggle that switches the IFC viewer to Item highlighting and records the choice in the
 * viewer-highlight-occurrences user project preference, which HighlightRoomsCommand writes with
 * the inverse meaning.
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
	public class HighlightOccurrencesCommand : HighlightCommandBase
	{
		private readonly IUserPreferenceService preferences;

		public HighlightOccurrencesCommand(Mediator scope, IFrontendExternalDataSourceRegistry dataSourceRegistry,
			IPerspectiveModule module, IUserPreferenceService preferences)
			: base(scope, dataSourceRegistry, module)
		{
			this.preferences = preferences;
		}

		public override string Title => Language.GetLang("LANG_HIGHLIGHT_OCCURRENCES");

		/// <summary>
		/// Enabled only while connected, with the viewer visible and currently in RoomOccursIn
		/// mode; once this command has switched the viewer to Item it is disabled until the rooms
		/// command switches the mode back.
		/// </summary>
		protected override bool CanExecuteCore(object parameter) => DataSourceRegistry.IsConnected
			&& CurrentModule.Views.IsVisible<IfcViewerViewModel>()
			&& CurrentModule.Views.GetIfShown<IfcViewerViewModel>()?.EventHandler.HighlightArticleOption ==
			BaseIfcViewerEventHandler.HighlightOccurrenceOption.RoomOccursIn;

		protected override void ExecuteCore(object parameter)
		{
			IsPressed = !IsPressed;
		}

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		/// <summary>
		/// Stores the given value under the preference key, then, if a viewer is shown, sets Item
		/// mode, clears existing highlighting and colouring, and re-applies a focused occurrence
		/// selection.
		/// </summary>
		protected override void SetCurrentValue(bool shouldHighlightOccurrences)
		{
			preferences.SetUserProjectPreferenceValue("viewer-highlight-occurrences", shouldHighlightOccurrences);
			var viewer = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			if (viewer != null)
			{
				viewer.EventHandler.HighlightArticleOption = BaseIfcViewerEventHandler.HighlightOccurrenceOption.Item;
				viewer.NavigationHandler.ClearHighlightedAndColoredObjects();
				RepeatOccurrenceSelectionIfFocused();
			}
		}

		/// <summary>
		/// With a viewer shown, its current mode decides and the preference just read goes unused;
		/// the preference, which defaults to true, answers only when no viewer is shown.
		/// </summary>
		protected override bool GetCurrentValue()
		{
			bool shouldOccurrencesBeHighlighted = GetShouldOccurrencesBeHighlighted();

			var viewer = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			if (viewer == null)
				return shouldOccurrencesBeHighlighted;

			return viewer.EventHandler.HighlightArticleOption ==
				BaseIfcViewerEventHandler.HighlightOccurrenceOption.Item;
		}

		private bool GetShouldOccurrencesBeHighlighted() =>
			preferences.GetPreferenceBool("viewer-highlight-occurrences", true);
	}
}
