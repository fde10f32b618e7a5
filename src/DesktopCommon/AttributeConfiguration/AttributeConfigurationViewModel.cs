using Frontend.Infrastructure.Notification;
using Integration.Concepts.Configurations;

namespace Desktop.Common.AttributeConfiguration
{
    /// <summary>
    /// One configuration of the attribute configuration editor; renaming it saves it at once.
    /// </summary>
    public class AttributeConfigurationViewModel : ObservableObject
    {
        private readonly IAttributeConfigurationPersister persister;

        public AttributeConfigurationViewModel(IAttributeConfigurationPersister persister, Integration.Concepts.Configurations.AttributeConfiguration configuration)
        {
            this.persister = persister;
            Configuration = configuration;
        }

        public Integration.Concepts.Configurations.AttributeConfiguration Configuration { get; }

        public string Name
        {
            get { return Configuration.Name; }
            set
            {
                Configuration.Name = value;
                persister.Save(Configuration);
                Notify();
            }
        }

        public bool IsDefault => Configuration.IsDefault;

        public bool IsReadOnly => Configuration.IsReadOnly;

        /// <summary>Why the configuration is not valid; empty when it is.</summary>
        public string ValidateErrorMsgs => Configuration.ValidateErrorMessages;

        public override string ToString() => Name;
    }
}
