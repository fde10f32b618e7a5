using Desktop.Bimplus.Dialogs.AttributeConfigurationEditor;
using Desktop.Bimplus.Ribbon;
using Frontend.Infrastructure.Commands;
using Xunit;

namespace Galtenix.Tests.DesktopBimplus
{
    /// <summary>
    /// J096: the "edit configurations" item of the Bimplus room mapping opens the mapping editor for
    /// its kind through the dialog helper, and only after the (modal) editor has closed tells its
    /// listeners, awaiting them, which kind was edited. The helper the Bimplus module binds shows
    /// a WPF window, so here a recorder takes its place; nothing in the first commit makes the item.
    /// </summary>
    public class OpenBimplusAttributeConfigurationEditorTests
    {
        private sealed class Editor : IBimplusAttributeConfigurationDialogHelper
        {
            public List<string> Calls { get; } = new();
            public void OpenBimplusAttributeConfigurationDialog(BimplusAttributeConfigurationType type) => Calls.Add("open " + type);
        }

        [Fact]
        public async Task The_item_opens_the_editor_for_rooms_and_then_awaits_the_listeners_of_that_kind()
        {
            var editor = new Editor();
            var item = new OpenBimplusAttributeConfigurationEditorViewModel(BimplusAttributeConfigurationType.Room,
                new Lazy<IBimplusAttributeConfigurationDialogHelper>(() => editor));
            item.ConfigurationsChanged += async (type, _) =>
            {
                await Task.Yield();
                editor.Calls.Add("changed " + type);
            };

            await ((AsyncDelegateCommand)item.Command).ExecuteAsync(null!, CancellationToken.None);

            Assert.Equal(new[] { "open Room", "changed Room" }, editor.Calls);
        }
    }
}
