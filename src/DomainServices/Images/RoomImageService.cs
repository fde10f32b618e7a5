using System.Collections.Generic;
using System.Linq;
using Domain.Entities;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    public class RoomImageService : ImageServiceBase<RoomImage, Room>
    {
        internal RoomImageService(IDbItemBuilderFactory itemMapperBuilderFactory) : base(itemMapperBuilderFactory)
        {
        }

        public override object GetEntityId(ISupportImage entity)
        {
            return ((Room)entity).Id;
        }

        /// <summary>
        /// Retrieves the images of a room, including the room
        /// template images if the room has a room template.
        /// </summary>
        public override IList<Image> GetImagesMetadataById(object entityId, ISqlExecuter sqlExecuter, bool canEdit)
        {
            var images = base.GetImagesMetadataById(entityId, sqlExecuter, canEdit);

            var roomItemMapperBuilder = ItemMapperBuilderFactory.Get<Room>();
            // The mapper's default filter is switched off so the room can be loaded regardless of
            // that filter.
            roomItemMapperBuilder.UseMapperDefaultFilter = false;

            var room = roomItemMapperBuilder.GetItem(entityId);
            // An unknown id still returns the room's own images, which may be an empty list.
            if (room != null)
            {
                // possibility of a room having its own images and RDS images combined.
                // images associated with RDS room has the ReadOnly flag turned on.
                // these images are coming from RDS template associated with the room. 
                if (room.RdsType == RDSStatus.RDSRoom || room.RdsType == RDSStatus.NonEditableRDSRoom)
                {
                    var roomTemplateImages =
                       new RoomTemplateImageService(ItemMapperBuilderFactory).GetImagesMetadataById(room.RdsTemplateId, sqlExecuter, canEdit);

                    // Template images are shifted past the room's own images. For example, if the
                    // highest own position is 5, the offset is 105, so a template image at 2 moves
                    // to 107. With no own images the offset is 0 + 100 = 100.
                    int position = images.Select(x => x.Position)
                                         .DefaultIfEmpty()
                                         .Max() + 100;

                    foreach (var image in roomTemplateImages)
                    {
                        // Template images cannot be edited through the room, whatever canEdit
                        // says.
                        image.IsReadOnly = true;
                        image.Position  += position;
                    }

                    // The template images are appended after the room's own images, so the room's
                    // images come first in the list.
                    images.AddRange(roomTemplateImages);
                }
            }
            return images;
        }
    }
}
