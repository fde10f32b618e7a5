/*
 * Visibility rule that shows an element only while the external data source registry reports a
 * connection. It maps connected to Visible and disconnected to Collapsed, firing
 * VisibilityRuleChanged on each connection change.
 */
using Frontend.WPF.Visibility;
using Frontend.Infrastructure.Notification;
using Integration.Concepts.ConnectionStatus;

namespace Desktop.Common
{
    public class HideIfNotConnectedToIFCRule : IVisibilityRule
    {
        private readonly IExternalDataSourceRegistry externalDataSourceRegistry;
        
        public HideIfNotConnectedToIFCRule(IExternalDataSourceRegistry externalDataSourceRegistry)
        {
            VisibilityRuleChanged = new WeakEvent<ObjectVisibility>();
            this.externalDataSourceRegistry = externalDataSourceRegistry;
            this.externalDataSourceRegistry.ConnectionChanged += ConnectionChanged;
            
            // Seeds the state at construction, so the rule is correct before any change arrives.
            IsVisible = this.externalDataSourceRegistry.IsConnected;
        }

        public bool IsVisible { get; private set; }
        public WeakEvent<ObjectVisibility> VisibilityRuleChanged { get; set; }

        private void ConnectionChanged()
        {
            // While the event is null, connection changes also leave IsVisible untouched.
            if (VisibilityRuleChanged != null)
            {
                IsVisible = externalDataSourceRegistry.IsConnected;
                VisibilityRuleChanged.Fire(IsVisible ? ObjectVisibility.Visible : ObjectVisibility.Collapsed);
            }
        }
    }
}
