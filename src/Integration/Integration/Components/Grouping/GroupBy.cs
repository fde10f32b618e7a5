/*
 * Grouping flags that combine with bitwise OR; for example, Article | Room gives 6.
 */
using System;

namespace Integration.Concepts.Components.Grouping
{
    [Flags]
    public enum GroupBy
    {
        Article = 2, Room = 4, Occurrence = 8
    }
}
