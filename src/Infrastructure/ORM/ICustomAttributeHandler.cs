using System.Collections.Generic;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM
{
    /// <summary>
    /// Adds attributes to an item type that its relation has no column for (e.g. the DynGui
    /// fields of a module), and reads their values after the items are read. A mapper builder
    /// names its handlers with AddCustomAttributeHandler; the reader of the type makes one with
    /// a constructor that takes the <see cref="IDbItemBuilderFactory"/> over its executer.
    /// </summary>
    public interface ICustomAttributeHandler
    {
        /// <summary>The attributes the handler adds, as the database defines them now.</summary>
        IReadOnlyList<AttributeDefinition> GetAttributeDefinitions();

        /// <summary>Reads the values of the handler's attributes among those asked for into the items.</summary>
        void Load(IReadOnlyList<DbParametricItem> items, IEnumerable<AttributeDefinition> attributes);
    }
}
