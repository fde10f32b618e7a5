/*
 * Supplies fixed sample data for laying out the existing-equipment dialog at design time: a title,
 * a visible command area with its caption, and two small-icon toolbar buttons whose commands do
 * nothing.
 */
namespace Desktop.Common.ExistingEquipments
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Commands;
    using Frontend.Infrastructure.Notification;
    using Toolbar.Controls;

    internal class DesignTimeVm
	{
		public string Title => "Existing Equipment Dialog";

		public bool ShowTabCommandButtonArea => true;

		public string CommandText => "Operations:";

		/// <summary>
		/// Each read builds a new collection with new button instances, and each button gets its
		/// own mediator.
		/// </summary>
		public ObservableCollection<IToolbarButtonViewModel> TabSpecificButtons => new ObservableCollection<IToolbarButtonViewModel>
		{
			new ToolbarButtonViewModel(new Mediator("designtime"), new DummyCommand("Up"))
			{
				Image = "arrow-33.png", UseLargeIcon = false, ToolTipConstant = "LANG_TOOLTIP_IMAGE_UP"
			},

			new ToolbarButtonViewModel(new Mediator("designtime"), new DummyCommand("Down"))
			{
				Image = "arrow-34.png", UseLargeIcon = false, ToolTipConstant = "LANG_TOOLTIP_IMAGE_UP"
			}
		};
	}

	class DummyCommand : DesktopCommand
	{
		public DummyCommand(string title) : base(null)
		{
			this.Title = title;
		}

		public override string Title { get; }

		/// <summary>
		/// The base receives null, and the command has no action and no permission checks.
		/// </summary>
		protected override void ExecuteCore(object parameter) { }

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			return EmptyPermissionChecks;
		}
	}
}
