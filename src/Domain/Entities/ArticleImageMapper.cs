namespace Domain.Entities
{
    /// <summary>Maps the pictures of an article (article_image).</summary>
    public class ArticleImageMapper : ImageMapper<ArticleImage>
    {
        public ArticleImageMapper()
            : base(new ImageMapperBuilder<ArticleImage>("article_image", "article_id"))
        {
        }
    }
}
