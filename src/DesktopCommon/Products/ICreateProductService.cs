using Domain;

namespace Desktop.Common.Products
{
    /// <summary>The dialogs of creating a product.</summary>
    public interface ICreateProductService
    {
        /// <summary>Asks how the new product of the article is assigned to the article's occurrences.</summary>
        CreateProductForArticleChoice ShowCreateProductForArticleDialog(Article article);
    }
}
