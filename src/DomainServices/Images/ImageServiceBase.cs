using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Domain.Entities;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    /// <summary>
    /// Reads the pictures of one kind of item (TEntity) from its picture table (TImage).
    /// </summary>
    public abstract class ImageServiceBase<TImage, TEntity> : IImageUploadService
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

        /// <summary>
        /// Stores the picture file after the item's other pictures, under the database user's
        /// name, and hands the stored picture (without its data) on.
        /// </summary>
        public virtual void UploadNewImage(string fileName, ISupportImage entity, Action<Image> onUploaded, ISqlExecuter sqlExecuter)
        {
            var mapper = DbItemMapperFactory.Instance.Get<TImage>();
            var entityColumn = mapper.GetProperty(i => i.EntityId).StringId;
            var id = sqlExecuter.ExecuteScalar(
                $"INSERT INTO {mapper.RelationName} ({entityColumn}, position, username, image) " +
                $"SELECT :entity, COALESCE(MAX(position) + 1, 0), current_user, :image FROM {mapper.RelationName} WHERE {entityColumn} = :entity RETURNING id",
                new ParamDictionary { { "entity", GetEntityId(entity) }, { "image", File.ReadAllBytes(fileName) } });
            if (id == null)
            {
                return;
            }

            onUploaded(ItemMapperBuilderFactory.Get<TImage>().GetItem(Convert.ToInt32(id)));
        }
    }
}
