/*
 * Visibility rule that shows its element only while the external data source registry is connected
 * and its current data source is a Bimplus source. The value is computed in the constructor and
 * again on each ConnectionChanged notification, which then fires VisibilityRuleChanged with
 * Visible or Hidden.
 */
using Desktop.Common;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Frontend.WPF.Visibility;
using Integration.Bimplus;

namespace Galtenix.Client.MainViews.Rooms
{
    public class HideIfNotConnectedToBimPlusRule : IVisibilityRule
    { 
        readonly IFrontendExternalDataSourceRegistry externalDataSourceRegistry;

        public HideIfNotConnectedToBimPlusRule(IFrontendExternalDataSourceRegistry externalDataSourceRegistry)
        {
            this.VisibilityRuleChanged = new WeakEvent<ObjectVisibility>();
            this.externalDataSourceRegistry = externalDataSourceRegistry;
            this.externalDataSourceRegistry.ConnectionChanged += this.ConnectionChanged;
            // Same test as in ConnectionChanged; change both together.
            this.IsVisible =
                this.externalDataSourceRegistry.IsConnected &&
                this.externalDataSourceRegistry.GetCurrentDataSource() is IBimplusDataSource;
        }

        public bool IsVisible { get; private set; }

        public WeakEvent<ObjectVisibility> VisibilityRuleChanged { get; set; }

        void ConnectionChanged()
        {
            // The value is recomputed only while the event object is set; if VisibilityRuleChanged
            // is set to null, IsVisible keeps its last value.
            if (this.VisibilityRuleChanged != null)
            {
                this.IsVisible =
                    this.externalDataSourceRegistry.IsConnected &&
                    this.externalDataSourceRegistry.GetCurrentDataSource() is IBimplusDataSource;
                this.VisibilityRuleChanged.Fire(this.IsVisible ? ObjectVisibility.Visible : ObjectVisibility.Hidden);
            }
        }
    }
}
