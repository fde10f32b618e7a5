using Desktop.Ifc.AttributeConfigurations;
using Frontend.Infrastructure.Commands;
using Integration.Ifc.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopIfc;

/// <summary>
/// The "edit configurations" item of an IFC configuration menu opens the dialog for its kind
/// of configuration and tells the menus, after the dialog has closed, which kind was edited.
/// </summary>
public class EditIfcConfigurationViewModelTests
{
    private sealed class Dialog : IOpenIfcConfigurationDialog
    {
        public List<string> Calls { get; } = new();
        public void OpenIfcConfiguration(IfcConfigurationType configurationType) => Calls.Add("open " + configurationType);
    }

    [Fact]
    public async Task The_command_opens_the_dialog_for_its_kind_and_then_tells_the_listeners_that_kind()
    {
        var dialog = new Dialog();
        var item = new EditIfcConfigurationViewModel(IfcConfigurationType.Occurrence, new Lazy<IOpenIfcConfigurationDialog>(() => dialog));
        item.ConfigurationsChanged += type => dialog.Calls.Add("changed " + type);

        await ((AsyncDelegateCommand)item.Command).ExecuteAsync(null!, CancellationToken.None);

        Assert.Equal(new[] { "open Occurrence", "changed Occurrence" }, dialog.Calls);
    }
}
