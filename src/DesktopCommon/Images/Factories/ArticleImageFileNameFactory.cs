using Domain;
using Domain.Entities;
using Infrastructure;

namespace Desktop.Common.Images.Factories
{
    /// <summary>
    /// An article's picture is named by the article number and the picture's position, as the
    /// legacy article picture export names them (item "A-12", position 3: "A-12-3").
    /// </summary>
    public class ArticleImageFileNameFactory : IImageFileNameFactory<Article, ArticleImage>
    {
        public string CreateFileNameOf(Article entity, ArticleImage image)
        {
            return FileSystemHelper.GetValidFileName(entity.Number + "-" + image.Position);
        }
    }
}
