/*
 * Configuration contract that carries a settable command coordinator type together with storage
 * and element settings.
 */
using System;

namespace Infrastructure.Framework.Configuration
{
    public interface ICommandsConfiguration : IConfigurationElement, IHaveStorage
    {
        Type CommandCoordinatorType { get; set; }
    }
}
