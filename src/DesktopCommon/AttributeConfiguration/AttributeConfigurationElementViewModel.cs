using Frontend.Infrastructure.Notification;
using Integration.Concepts;

namespace Desktop.Common.AttributeConfiguration
{
    /// <summary>
    /// One linked pair of the attribute configuration editor; the user marks it for unlinking with
    /// IsSelected. The editor groups the pairs by SyncDirectionLabel.
    /// </summary>
    public class AttributeConfigurationElementViewModel : ObservableObject
    {
        private bool isSelected;

        public AttributeConfigurationElementViewModel(IAttributeConfigurationElement element)
        {
            Element = element;
        }

        public IAttributeConfigurationElement Element { get; }

        public AttributeConfigurationElementDirection Direction => Element.Direction;

        public string SyncDirectionLabel => Element.Direction.ToString();

        public string GaltenixAttributeLabel => Element.GaltenixAttributeLabel;

        public string ExternalAttributeLabel => Element.ExternalAttributeLabel;

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }
    }
}
