using System;
using Desktop.Common.MainViews;
using Galtenix.Client.MainViews.Configuration;

namespace Galtenix.Client.MainViews.ViewTypes
{
    /// <summary>
    /// The module made from a custom view configuration; the view registration picks it for every
    /// configuration that implements <see cref="ICustomViewConfiguration"/>.
    /// </summary>
    public class CustomModule : ModuleBase<ICustomViewConfiguration>, ICustomModule
    {
        public CustomModule(ICustomViewConfiguration configuration) : base(configuration)
        {
        }

        public Type ViewType => Configuration.ViewType;
    }
}
