/*
 * Maps the legacy dialog and the classification tree bold manager to their concrete classes; with
 * no scope set, Ninject creates a new instance for every request.
 */
using Desktop.Common;
using Desktop.Common.Classification;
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
            // IProject is bound once, in SharedCsLibraryModule.
            Bind<ILegacyDialog>().To<LegacyDialog>();
            Bind<IClassificationTreeWidgetBoldManager>().To<ClassificationTreeWidgetBoldManager>();
        }
    }
}
