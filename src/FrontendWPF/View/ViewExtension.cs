/*
 * Supplies a window's view model. In design mode it instantiates a type that Proxying builds from
 * the view model type's properties. Otherwise it resolves the view model from the shared
 * container.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.WPF.ViewModel;
using Container = Frontend.Infrastructure.DI.Container;
namespace Frontend.WPF.View
{
    public static class ViewExtension
    {
        public static object SetCreateViewDataContext(Window window, Type viewModelType)
        {
            if ((bool) DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject))
                .DefaultValue) return Activator.CreateInstance(new Proxying().BuildClassWithPropertiesFrom(viewModelType));

            var viewModel = Container.Instance.Get(viewModelType);
            // IsSubclassOf is false for ViewModelBase itself, so only derived view models get
            // their close request wired to window.Close.
            if (viewModelType.IsSubclassOf(typeof(ViewModelBase)))
                ((ViewModelBase) viewModel).RequestCloseAction += window.Close;
            return viewModel;
        }
    }
}
