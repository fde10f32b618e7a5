/*
 * A ribbon sub-item that opens the attribute configuration editor for one fixed configuration type
 * and then fires ConfigurationsChanged. The dialog helper is Lazy, so it is resolved on the first
 * click. The item is always enabled and is never a separator.
 */
using System;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Bimplus.Dialogs.AttributeConfigurationEditor;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Languages;

namespace Desktop.Bimplus.Ribbon
{
    /// <summary>
    /// This is a sub-item in the ribbon menu that opens the Bimplus Attribute Configuration Editor
    /// </summary>
    public class OpenBimplusAttributeConfigurationEditorViewModel
    {
        private readonly BimplusAttributeConfigurationType configurationType;
        private readonly Lazy<IBimplusAttributeConfigurationDialogHelper> dialogHelper;

        public OpenBimplusAttributeConfigurationEditorViewModel(BimplusAttributeConfigurationType configurationType,
            Lazy<IBimplusAttributeConfigurationDialogHelper> dialogHelper)
        {
            this.configurationType = configurationType;
            this.dialogHelper = dialogHelper;

            // The async command forwards its cancellation token to the event raised after the
            // dialog.
            Command = new AsyncDelegateCommand(OnOpenDialogAsync);
            ConfigurationsChanged = new AsyncWeakEvent<BimplusAttributeConfigurationType>();

            Header = Language.GetLang(Language.Token.LANG_EDIT_CONFIGURATIONS);
        }

        public bool Enabled => true;

        public bool IsChecked { get; set; }

        public bool IsSeparator => false;

        public string Header { get; }

        public ICommand Command { get; }

        /// <summary>
        /// This event is fired if a configuration is updated.
        /// </summary>
        public AsyncWeakEvent<BimplusAttributeConfigurationType> ConfigurationsChanged { get; set; }

        private Task OnOpenDialogAsync(CancellationToken cancellationToken)
        {
            // Blocks until the modal editor closes.
            this.dialogHelper.Value.OpenBimplusAttributeConfigurationDialog(configurationType);
            // Fires after every opening, whether or not a different configuration was selected.
            return ConfigurationsChanged.FireAsync(configurationType, cancellationToken);
        }
    }
}
