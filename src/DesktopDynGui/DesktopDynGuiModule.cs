using Desktop.Common.ExistingEquipments;
using Desktop.Common.MainViews;
using Desktop.DynGui.ExistingEquipments;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;

namespace Desktop.DynGui
{
    /// <summary>
    /// The bindings of the Existing Equipment dialog (found by Configure.DiscoverAndConfigure like
    /// every IoCModule): its view model, view and data-provider factory.
    /// </summary>
    public class DesktopDynGuiModule : IoCModule
    {
        public override void Load()
        {
            Bind<IExistingEquipmentDialogViewModel>().To<ExistingEquipmentDialogViewModel>();
            // The view is made in a method of its own: the module is loaded where WPF may be missing.
            Bind<IExistingEquipmentDialogView>().ToMethod(context => NewDialogView());
            Bind<IExistingEquipmentDialogDataProviderFactory>().To<ExistingEquipmentDialogDataProviderFactory>();
            Bind<Desktop.Common.Property.IPropertiesDrawer>().To<Desktop.Common.Property.PropertiesDrawer>();
            // The dialog's own scope: its scope parameter without [PerspectiveContext] (which takes
            // the perspective's scope, bound by the client).
            Bind<Mediator>().ToMethod(context => new Mediator(nameof(ExistingEquipmentDialogViewModel)))
                .When(request => request.Target != null
                                 && request.Target.Member.DeclaringType == typeof(ExistingEquipmentDialogViewModel)
                                 && !request.Target.IsDefined(typeof(PerspectiveContextAttribute), true));
        }

        private static IExistingEquipmentDialogView NewDialogView() => new ExistingEquipmentDialogView(null);
    }
}
