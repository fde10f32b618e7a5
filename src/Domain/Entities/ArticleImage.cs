namespace Domain.Entities
{
    /// <summary>A picture of an article.</summary>
    public class ArticleImage : Image
    {
    }
}
