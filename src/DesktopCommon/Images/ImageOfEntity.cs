/*
 * Pairs an image-capable entity with an image. Both are null-checked in the constructor and
 * exposed read-only, so neither property can be null or change afterwards.
 */
using System.Diagnostics.CodeAnalysis;
using Domain;
using Domain.Entities;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Desktop.Common.Images
{
    public class ImageOfEntity<TEntity, TImage>
        where TEntity : DbParametricItem, ISupportImage, new()
        where TImage : Image
    {
        public ImageOfEntity([DisallowNull] TEntity entity, [DisallowNull] TImage image)
        {
            entity.ThrowIfNull(nameof(entity));
            image.ThrowIfNull(nameof(image));
            Entity = entity;
            Image = image;
        }

        public TEntity Entity { [return: NotNull] get; }

        public TImage Image { [return: NotNull] get; }
    }
}
