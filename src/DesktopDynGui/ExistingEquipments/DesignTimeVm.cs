/*
 * Provides fixed values for the existing-equipment dialog when it is shown in a designer. The
 * dialog title, the command area flag and caption, and two small-icon toolbar buttons are
 * hard-coded. DummyCommand is a command that only carries a title, does nothing when executed and
 * demands no permissions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Desktop.Common.Commands;
using Desktop.Common.Toolbar.Controls;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Notification.Contexts;

namespace Desktop.DynGui.ExistingEquipments;

internal sealed class DesignTimeVm
{
    public string Title => "Existing Equipment Dialog";
    public bool ShowTabCommandButtonArea => true;
    public string? CommandText => "Operations:";
    /// <summary>
    /// Because this property is expression-bodied, every read builds a new collection and new
    /// button view models. Each button gets its own context, made from the "designtime" key, the
    /// null type mapper and a fresh GlobalMediator.
    /// </summary>
    public ObservableCollection<IToolbarButtonViewModel> TabSpecificButtons => new()
              {
                  new ToolbarButtonViewModel(new ("designtime", NullViewModelTypeMapper.Instance, new GlobalMediator()), new DummyCommand("Up"))
                  {
                      Image = "arrow-33.png",
                      UseLargeIcon = false,
                      ToolTipConstant = "LANG_TOOLTIP_IMAGE_UP"
                  },
                  new ToolbarButtonViewModel(new ("designtime", NullViewModelTypeMapper.Instance, new GlobalMediator()), new DummyCommand("Down"))
                  {
                      Image = "arrow-34.png",
                      UseLargeIcon = false,
                      ToolTipConstant = "LANG_TOOLTIP_IMAGE_UP"
                  }
              };
}

internal sealed class DummyCommand : DesktopCommand
{
    /// <summary>
    /// Title is a get-only override, so the constructor is the only place it can be assigned.
    /// </summary>
    public DummyCommand(string title) : base(null!)
    {
        Title = title;
    }

    public override string Title { get; }

    protected override void ExecuteCore(object? parameter)
    {
        // nem fog tortenni semmi
    }

    /// <summary>
    /// Returning EmptyPermissionChecks means no minimum permission is required to run this command.
    /// </summary>
    protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
    {
        return EmptyPermissionChecks;
    }
}
