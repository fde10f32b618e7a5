using System;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Infrastructure.ORM;
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;

namespace Desktop.Common.Property.Providers
{
    /// <summary>
    /// Makes the property pane of the database item types a properties provider stands for
    /// (<see cref="DbParametricItemTypePropertyViewModel{T}"/>, following the selection of the
    /// scope).
    /// </summary>
    public class DbParametricItemTypePropertyViewModelProvider : PropertyPanelTypeViewModelProviderBase
    {
        private readonly DisplayablePropertiesProviderFactory displayablePropertiesProviderFactory;
        private readonly IResolutionRoot resolutionRoot;

        public DbParametricItemTypePropertyViewModelProvider(Mediator scope, DisplayablePropertiesProviderFactory displayablePropertiesProviderFactory, IResolutionRoot resolutionRoot)
            : base(scope)
        {
            this.displayablePropertiesProviderFactory = displayablePropertiesProviderFactory;
            this.resolutionRoot = resolutionRoot;
        }

        public override bool CanProvideFor(Type type)
        {
            return typeof(DbParametricItem).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
                && displayablePropertiesProviderFactory.CanProvideFor(type);
        }

        public override IDynamicPropertiesViewModel CreateViewModelForType(Type type, IView view)
        {
            return (IDynamicPropertiesViewModel) resolutionRoot.Get(typeof(DbParametricItemTypePropertyViewModel<>).MakeGenericType(type),
                new ConstructorArgument("scope", Scope),
                new ConstructorArgument("parent", view),
                new ConstructorArgument("selectionProvider", MediatorSelectionProvider<object>.CreateFor(type, Scope)));
        }
    }
}
