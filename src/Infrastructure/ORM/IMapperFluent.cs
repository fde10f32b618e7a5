using System;

namespace Infrastructure.ORM
{
    /// <summary>
    /// A fluent mapper definition for one item type.
    /// </summary>
    public interface IMapperFluent
    {
        Type TargetType { get; }
    }
}
