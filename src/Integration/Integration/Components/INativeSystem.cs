/*
 * Native system with a discipline, equatable to other native systems, that lists its native
 * instances on request.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Model;

namespace Integration.Concepts.Components
{
    public interface INativeSystem : INativeBase, IReadOnlyExternalItem, IEquatable<INativeSystem>
    {
        Discipline Discipline { get; }
        IEnumerable<INativeInstance> GetInstances();
    }
}
