using System.Collections.Generic;
using System.Linq;
using Domain.Entities;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    /// <summary>
    /// Reads the pictures of one kind of item (TEntity) from its picture table (TImage).
    /// </summary>
    public abstract class ImageServiceBase<TImage, TEntity>
        where TImage : Image, new()
        where TEntity : DbParametricItem, ISupportImage
    {
        protected ImageServiceBase(IDbItemBuilderFactory itemMapperBuilderFactory)
        {
            ItemMapperBuilderFactory = itemMapperBuilderFactory;
        }

        protected IDbItemBuilderFactory ItemMapperBuilderFactory { get; }

        /// <summary>The id of the item in its picture table.</summary>
        public abstract object GetEntityId(ISupportImage entity);

        /// <summary>
        /// The pictures of the item in their order, without the picture data; read-only unless the
        /// user may edit them.
        /// </summary>
        public virtual IList<Image> GetImagesMetadataById(object entityId, ISqlExecuter sqlExecuter, bool canEdit)
        {
            var images = ItemMapperBuilderFactory.Get<TImage>()
                .Filter(f => f.Where(i => i.EntityId).IsEqualTo(entityId))
                .Get()
                .OrderBy(i => i.Position)
                .ToList();

            foreach (var image in images)
            {
                image.IsReadOnly = !canEdit;
            }

            return images.Cast<Image>().ToList();
        }
    }
}
