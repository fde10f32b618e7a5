/*
 * Turns view configurations into modules and adds them to the module manager. The constructor
 * validates custom configurations, discovers module types, and keeps only configurations available
 * to the current user. RegisterPerspectives then builds one module per kept configuration, picked
 * by matching the configuration's interfaces against each module type's generic base argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.MainViews;
using Galtenix.Client.MainViews.Configuration;
using Galtenix.Client.MainViews.ViewTypes;
using Frontend.Infrastructure.DI;
using Infrastructure.Extensions;
using Infrastructure.TypeDiscovery;

namespace Galtenix.Client.MainViews
{
    internal class ViewRegistration
    {
        private readonly IModuleManager moduleManager;
        private readonly List<Type> types;
        private readonly List<IViewConfiguration> mainViewConfigurations;

        public ViewRegistration(IModuleManager moduleManager, IInstancesOf<IViewConfiguration> instances, ITypeDiscoverer discover)
        {
            // Each enumeration of the instances makes new configurations: they are made once here.
            var configurations = instances.ToList();
            ValidateConfigurations(configurations);

            this.moduleManager = moduleManager;
            types = discover.FindMultiple<IModule>().ToList();

            mainViewConfigurations = new List<IViewConfiguration>();
            // Availability is read once, at construction, so later preference or permission
            // changes do not alter which views get registered.
            mainViewConfigurations.AddRange(configurations.Where(p => p.AvailableToCurrentUser));
        }

        public void RegisterPerspectives()
        {
            foreach (var perspectiveConfiguration in mainViewConfigurations)
            {
                var module = GetViewFromConfiguration(perspectiveConfiguration);
                moduleManager.AddModule(module);
            }
        }

        private static void ValidateConfigurations(IEnumerable<IViewConfiguration> configurations)
        {
            var validator = new CustomMainViewValidator();

            // Custom configurations are validated before the availability filter, so unavailable
            // ones are checked too.
            configurations
                .Where(config => config is ICustomViewConfiguration)
                .ForEach(c => validator.Validate((ICustomViewConfiguration)c));
        }

        private IModule GetViewFromConfiguration(IViewConfiguration perspectiveConfiguration)
        {
            var ifaces = perspectiveConfiguration.GetType().GetInterfaces();

            // Only types with a generic base class qualify. For example, a type deriving from
            // Base<ICustomViewConfiguration> matches any configuration implementing that
            // interface. First throws if nothing matches.
            var perspectiveType = types.Where(type => type.BaseType.GenericTypeArguments.Any())
                .First(type => ifaces.Contains(type.BaseType.GenericTypeArguments.First()));

            IModule perspective;
            // A PerspectiveModule also takes the views handler from the container; other module
            // types are built from the configuration alone.
            if(perspectiveType == typeof (PerspectiveModule))
            {
                perspective = (IModule)Activator.CreateInstance(perspectiveType, perspectiveConfiguration, Container.Instance.Get<Desktop.Common.Notification.IViewsHandler>());
            }
            else
            {
                perspective = (IModule)Activator.CreateInstance(perspectiveType, perspectiveConfiguration);
            }

            return perspective;
        }
    }
}
