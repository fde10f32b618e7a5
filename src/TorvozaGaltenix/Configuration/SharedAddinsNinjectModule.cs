/*
 * Maps the error presenter and file-progress interfaces to their concrete classes, creating a new
 * instance per request.
 */
using Desktop.Common;
using Desktop.Common.Files;
using Frontend.Controls.WPF;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Documents;

namespace Torvoza.Galtenix.Configuration
{
    public class SharedAddinsNinjectModule : IoCModule
    {
        public override void Load()
        {
            this.Bind<IErrorPresenter>().To<ErrorPresenter>();

            this.Bind<IFileProgress>().To<SimpleFileProgress>();
        }
    }
}
