using Desktop.Articles.ProductDialog;

namespace Desktop.Articles.ArticleDialog
{
    /// <summary>
    /// The article dialog: the product dialog's form, the article's
    /// number and name with buttons that step to the previous and next article of the list.
    /// </summary>
    public class ArticleDialogView : ProductDialogView
    {
        public ArticleDialogView() : base("LANG_ARTICLE")
        {
        }
    }
}
