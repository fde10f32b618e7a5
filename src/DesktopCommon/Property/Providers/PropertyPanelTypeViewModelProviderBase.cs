using System;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;

namespace Desktop.Common.Property.Providers
{
    /// <summary>
    /// Makes the property pane view model for the item types it can show.
    /// </summary>
    public abstract class PropertyPanelTypeViewModelProviderBase
    {
        protected PropertyPanelTypeViewModelProviderBase(Mediator scope)
        {
            Scope = scope;
        }

        protected Mediator Scope { get; }

        public abstract bool CanProvideFor(Type type);

        /// <param name="view">The view of the pane the view model is shown in.</param>
        public abstract IDynamicPropertiesViewModel CreateViewModelForType(Type type, IView view);
    }
}
