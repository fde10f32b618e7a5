namespace Integration.Concepts.Components
{
   using Concepts;
    using Model;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents interface for native systems
    /// </summary>
    public interface INativeSystem : INativeBase, IReadOnlyExternalItem, IEquatable<INativeSystem>
    {
        /// <summary>
        /// Native system discipline
        /// </summary>
        Discipline Discipline { get; }

        /// <summary>
        /// Native system instances
        /// </summary>
        /// <returns>Collection of native instances associated to system</returns>
        IEnumerable<INativeInstance> GetInstances();
    }
}
