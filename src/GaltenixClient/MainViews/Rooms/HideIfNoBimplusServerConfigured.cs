/*
 * Visibility rule that shows its element only when the Bimplus configuration has a non-empty
 * Server value.
 */
using Desktop.Common;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Visibility;
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;

namespace Galtenix.Client.MainViews.Rooms
{
    public class HideIfNoBimplusServerConfigured : IVisibilityRule
    {
        private readonly IOptions<BimplusConfiguration> bimplusConfiguration;

        public HideIfNoBimplusServerConfigured(IOptions<BimplusConfiguration> configuration)
        {
            this.bimplusConfiguration = configuration;
            this.VisibilityRuleChanged = new WeakEvent<ObjectVisibility>();
        }

        public bool IsVisible
        {
            get
            {
                // Reads Value on every call instead of caching it. Nothing in this class fires
                // VisibilityRuleChanged, so a changed setting is seen only when IsVisible is read
                // again.
                return !string.IsNullOrEmpty(this.bimplusConfiguration.Value.Server);
            }
        }

        public WeakEvent<ObjectVisibility> VisibilityRuleChanged { get; set; }
    }
}
