using System;
using Domain;
using Domain.Services;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// How imported values are written to the attributes of rooms: a relation takes the id of the
    /// related item, looked up in the database when the value is converted; any other writable
    /// attribute takes the value converted to its type; read-only attributes take none. The
    /// executer and the project are asked for when a lookup is made, not when this is built; the
    /// room attributes themselves come from the definition manager's property mapper, and no
    /// room attribute is limited by the user.
    /// </summary>
    public class RoomImportAttributesFactory : IImportAttributeProvider
    {
        private readonly ImportAttributeUtils utils;

        public RoomImportAttributesFactory(
            IItemPropertyMapper<Room> propertyMapper,
            Func<User> getUser,
            Func<ISqlExecuter> getExecuter,
            Func<IProject> getProject,
            IDbItemMapperFactory mapperFactory)
        {
            utils = new ImportAttributeUtils(null, DbItemBuilderFactory.CreateLegacy(getExecuter, getProject, mapperFactory));
        }

        public IImportAttribute GetImportAttribute(IAttributeDefinition attributeDefinition)
        {
            return utils.GetImportAttribute<Room>(attributeDefinition as AttributeDefinition);
        }
    }
}
