/*
 * Image service for room levels that uses the room level's Id as the entity key; the cast throws
 * for any other entity.
 */
using Domain.Entities;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    public class RoomLevelImageService : ImageServiceBase<RoomLevelImage, RoomLevel>
    {
        internal RoomLevelImageService(IDbItemBuilderFactory itemMapperBuilderFactory) : base(itemMapperBuilderFactory)
        {
        }

        public override object GetEntityId(ISupportImage entity)
        {
            return ((RoomLevel)entity).Id;
        }
    }
}
