/*
 * Base for two-state highlight toggles on the IFC viewer: IsPressed reads through GetCurrentValue
 * and writes through SetCurrentValue, which subclasses implement, and raises its own change notice
 * after each write. While an IfcViewerViewModel is shown, the command listens to its
 * HighlightOccurrenceOptionChanged event, subscribing when the view is shown and unsubscribing
 * when it is hidden, so a mode change reported by the viewer refreshes both CanExecute and
 * IsPressed.
 */
using System;
using System.Diagnostics;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Domain;
using Frontend.WPF.View;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;

namespace Desktop.Ifc.Commands
{
	public abstract class HighlightCommandBase : ViewCommandBase, ITwoStateCommand
	{
		public IFrontendExternalDataSourceRegistry DataSourceRegistry { get; }

		public bool IsPressed
		{
			get => GetCurrentValue();
			set
			{
				SetCurrentValue(value);
				OnPropertyChanged(nameof(IsPressed));
			}
		}

		/// <summary>
		/// Calls to this check are kept only in builds that define the DEBUG symbol; there it
		/// throws when the preference value and the viewer value disagree.
		/// </summary>
		[Conditional("DEBUG")]
		protected static void ThrowIfDebugAndMismatch(bool shouldHighlightOccurrenceAccordingToPreferences,
			bool shouldHighlightOccurrenceAccordingToViewer)
		{
			if (shouldHighlightOccurrenceAccordingToPreferences != shouldHighlightOccurrenceAccordingToViewer)
				throw new InvalidOperationException("Mismatch between preference and viewer value");
		}

		protected HighlightCommandBase(Mediator scope, IFrontendExternalDataSourceRegistry dataSourceRegistry,
			IPerspectiveModule module)
			: base(scope, module)
		{
			DataSourceRegistry = dataSourceRegistry;
			RefreshCanExecuteWhen(DataSourceRegistry.ConnectionChanged);
			RefreshCanExecuteWhenViewsChange();
			module.Views.Shown += OnViewShown;
			module.Views.Hidden+= OnViewHidden;
			// Covers a viewer that was already shown before this command was built, since the
			// Shown event would not report it; unlike OnViewShown, this path does not check the
			// connection.
			var viewer = module.Views.GetIfShown<IfcViewerViewModel>();
			if (viewer != null)
				SubscribeToHighlightOptionChanges(viewer);
		}

		protected abstract bool GetCurrentValue();
		protected abstract void SetCurrentValue(bool value);

		/// <summary>
		/// When occurrences have focus, the occurrence selection is set again to its own current
		/// value, re-submitting it after the highlight option has been changed.
		/// </summary>
		protected void RepeatOccurrenceSelectionIfFocused()
		{
			if (Scope.Focus.GetFocusedEntityType() == typeof(Occurrence))
				Scope.For<Occurrence>().Selection.Set(Scope.For<Occurrence>().Selection.Get());
		}

		private void OnViewHidden(IPaneContainerViewModel<IView> paneContainer)
		{
			var viewer = paneContainer.ViewModel as IfcViewerViewModel;
			if (viewer != null)
				UnsubscribeToHighlightOptionChanges(viewer);
		}

		private void UnsubscribeToHighlightOptionChanges(IfcViewerViewModel ifcViewerViewModel)
		{
			ifcViewerViewModel.EventHandler.HighlightOccurrenceOptionChanged -= HighlightOptionChanged;
		}

		private void OnViewShown(IPaneContainerViewModel<IView> paneContainer)
		{
			var viewer = paneContainer.ViewModel as IfcViewerViewModel;
			if (viewer != null && DataSourceRegistry.IsConnected)
				SubscribeToHighlightOptionChanges(viewer);
		}

		private void SubscribeToHighlightOptionChanges(IfcViewerViewModel ifcViewerViewModel)
		{
			ifcViewerViewModel.EventHandler.HighlightOccurrenceOptionChanged += HighlightOptionChanged;
		}

		private void HighlightOptionChanged(
			BaseIfcViewerEventHandler.HighlightOccurrenceOption highlightOccurrenceOption)
		{
			RaiseCanExecuteChanged();
			OnPropertyChanged(nameof(IsPressed));
		}
	}
}
