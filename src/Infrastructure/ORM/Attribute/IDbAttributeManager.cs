/*
 * Looks up database attribute definitions: all of them, all available ones as AttributeDefinition,
 * or one by its name id.
 */
using System;
using System.Collections.Generic;

namespace Infrastructure.ORM.Attribute
{
    public interface IDbAttributeManager
    {
        List<DbAttributeDefinition> GetAllAttributeDefinitions();
        List<AttributeDefinition> GetAllAvilableAttributeDefinitions();
        DbAttributeDefinition GetAttributeDefinition(string nameId);
    }
}
