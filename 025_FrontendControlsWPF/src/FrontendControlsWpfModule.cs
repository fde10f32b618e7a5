using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.DI;

namespace Frontend.Controls.WPF
{
    /// <summary>
    /// The bindings of the control library's services.
    /// </summary>
    public class FrontendControlsWpfModule : IoCModule
    {
        public override void Load()
        {
            Bind<IBackgroundProgressDialogService>().To<BackgroundProgressDialogService>();
        }
    }
}
