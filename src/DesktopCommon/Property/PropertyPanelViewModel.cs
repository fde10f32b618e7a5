using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Languages;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The properties pane of a perspective: it shows the properties of the focused item type
    /// through the view model the provider repository makes for that type.
    /// </summary>
    public class PropertyPanelViewModel : PropertyPanelViewModelBase
    {
        public PropertyPanelViewModel(Mediator scope, IPropertyPanelProviderRepository propertyPanelProviderRepository, IPerspectiveModule currentPerspective)
            : base(scope, propertyPanelProviderRepository, currentPerspective)
        {
        }

        protected override string PaneName => Language.GetLang("LANG_PROPERTIES");
    }
}
