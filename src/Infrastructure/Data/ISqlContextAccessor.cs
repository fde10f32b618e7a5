/*
 * Declares access to a current SQL context and a ContextChanged event.
 */
#nullable disable
using System;

namespace Infrastructure.Data
{
    public interface ISqlContextAccessor
    {
        event EventHandler ContextChanged;

        ISqlContext Current { get; }
    }
}
