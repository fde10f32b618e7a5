/*
 * Configuration contract that pairs a read-only entity context type with a settable connection
 * object.
 */
using Infrastructure.Framework.Entities;
using System;

namespace Infrastructure.Framework.Configuration
{
    public interface IEntityContextConfiguration
    {
        Type EntityContextType { get; }
        IEntityContextConnection Connection { get; set; }
    }
}
