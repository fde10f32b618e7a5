using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Frontend.Controls.WPF;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Integration.Concepts;
using Integration.Concepts.Configurations;

namespace Desktop.Common.AttributeConfiguration
{
    /// <summary>
    /// One attribute configuration in a menu of configurations, checked when it is the one in use;
    /// choosing it tells the menu's provider, which makes it the one in use. Made without a
    /// configuration, the item is the menu's separator.
    /// </summary>
    public class AttributeConfigurationMenuItemViewModel
    {
        private readonly IAttributeConfigurationPersisted configuration;
        private readonly IErrorPresenter errorPresenter;

        public AttributeConfigurationMenuItemViewModel()
        {
            IsSeparator = true;
        }

        public AttributeConfigurationMenuItemViewModel(IAttributeConfiguration configuration, IErrorPresenter errorPresenter, bool isChecked)
        {
            this.configuration = (IAttributeConfigurationPersisted)configuration;
            this.errorPresenter = errorPresenter;
            IsChecked = isChecked;
            Header = configuration.Name;
            Command = new AsyncDelegateCommand(OnSelectAsync);
        }

        /// <summary>An invalid configuration is shown, but cannot be chosen.</summary>
        public bool Enabled => configuration != null && configuration.IsValid;

        public bool IsChecked { get; set; }

        public bool IsSeparator { get; }

        public string Header { get; }

        /// <summary>Why the configuration is not valid, shown as the item's tool tip.</summary>
        public string ToolTip => configuration?.ValidateErrorMessages;

        public ICommand Command { get; }

        /// <summary>Fired with the configuration and whether it is now checked.</summary>
        public AsyncWeakEvent<IAttributeConfigurationPersisted, bool> ConfigurationSelectedChanged { get; set; } = new AsyncWeakEvent<IAttributeConfigurationPersisted, bool>();

        private async Task OnSelectAsync(CancellationToken cancellationToken)
        {
            IsChecked = true;
            try
            {
                await ConfigurationSelectedChanged.FireAsync(configuration, true, cancellationToken);
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                errorPresenter.PresentError(e.Message);
            }
        }
    }
}
