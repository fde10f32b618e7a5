/*
 * Backs one entry of the article configuration menu. The parameterless constructor makes a
 * separator with no configuration, command or event. The other constructor makes a checkable item
 * whose command reports its configuration and check state through a weak event, or shows a
 * localized error when the configuration is not valid.
 */
using System.Windows.Input;
using Frontend.Controls.WPF;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Languages;

namespace Desktop.Ifc.AttributeConfigurations
{
    public class ArticleIfcConfigurationViewModel
    {
        private readonly IAttributeConfiguration configuration;
        private readonly IErrorPresenter errorPresenter;

        /// <summary>
        /// ConfigurationSelectedChanged stays null here, so code that subscribes to items must skip
        /// separators, as the menu provider does.
        /// </summary>
        public ArticleIfcConfigurationViewModel()
        {
            IsChecked = false;
            IsSeparator = true;
        }

        public ArticleIfcConfigurationViewModel(IAttributeConfiguration configuration, IErrorPresenter errorPresenter, bool selected)
        {
            this.configuration = configuration;
            IsChecked = selected;
            IsSeparator = false;
            Header = this.configuration.Name;
            this.errorPresenter = errorPresenter;
            ConfigurationSelectedChanged = new WeakEvent<IAttributeConfiguration, bool>();
            Command = new DelegateCommand(OnConfigurationSelectedChanged);
        }

        private void OnConfigurationSelectedChanged()
        {
            // A configuration that does not implement IAttributeConfigurationExtended counts as
            // invalid. IsChecked is read at the moment the command runs, so the value sent is
            // whatever the bound control has set by then.
            if (((configuration as IAttributeConfigurationExtended)?.IsValid ?? false))
            {
                ConfigurationSelectedChanged.Fire(configuration, IsChecked);
                return;
            }
            errorPresenter.PresentError(Language.GetLang("LANG_INVALID_ATTRIBUTE_CONFIGURATION"));
        }

        public bool Enabled => true;

        public bool IsChecked { get; set; }

        public bool IsSeparator { get; }

        public string Header { get; }

        public ICommand Command { get; }

        public WeakEvent<IAttributeConfiguration, bool> ConfigurationSelectedChanged { get; set; }
    }
}
