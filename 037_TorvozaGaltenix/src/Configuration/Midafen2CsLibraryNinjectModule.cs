using Desktop.Common;
using Domain;
using Frontend.Infrastructure.DI;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.MIDAFEN2;
using System;

namespace Torvoza.Galtenix.Configuration
{
    public class Midafen2CsLibraryNinjectModule : IoCModule
    {
        public override void Load()
        {
            // The project is resolved once and kept, so a later change of the current project is
            // not seen through IProject.
            Bind<IProject>().ToMethod(GetProjectBase).InSingletonScope();
            Bind<ILegacyDialog>().To<LegacyDialog>();
        }

        private static ProjectBase GetProjectBase(Ninject.Activation.IContext context)
        {
            var result = ProjectBase.CurrentInstance;

            // Fails early with a clear message when no project is open, rather than binding null.
            if (result == null)
            {
                throw new InvalidOperationException("No current project set");
            }

            return result;
        }
    }
}
