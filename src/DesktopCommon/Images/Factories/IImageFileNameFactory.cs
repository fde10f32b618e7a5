using Domain;
using Domain.Entities;
using Infrastructure.ORM;

namespace Desktop.Common.Images.Factories
{
    /// <summary>Names the file an item's picture is exported to.</summary>
    public interface IImageFileNameFactory<in TEntity, in TImage>
        where TEntity : DbParametricItem, ISupportImage, new()
        where TImage : Image
    {
        /// <summary>The file name (without folder and extension) of the picture of the item.</summary>
        string CreateFileNameOf(TEntity entity, TImage image);
    }
}
