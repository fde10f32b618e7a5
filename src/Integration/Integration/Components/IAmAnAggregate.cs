/*
 * Aggregatable item that also exposes the child commands it holds.
 */
using System.Collections.Generic;
using Infrastructure.Framework.Commands;

namespace Integration.Concepts.Components
{
    public interface IAmAnAggregate : IAmAggregatable
    {
        IEnumerable<ICommand> ChildCommands { get; }
    }
}
