/*
 * Image service for room templates, keyed by template Id; RoomImageService also uses it to fetch a
 * room's template images.
 */
using Domain.Entities;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    public class RoomTemplateImageService : ImageServiceBase<RoomTemplateImage, RoomTemplate>
    {
        internal RoomTemplateImageService(IDbItemBuilderFactory itemMapperBuilderFactory) : base(itemMapperBuilderFactory)
        {
        }

        public override object GetEntityId(ISupportImage entity)
        {
            return ((RoomTemplate)entity).Id;
        }
    }
}
