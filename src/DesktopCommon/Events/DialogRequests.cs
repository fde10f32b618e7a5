/*
 * Message types that ask for particular dialogs to open. The empty ones carry no data, so only
 * their type matters, while the article log request carries the article id.
 */
namespace Desktop.Common.Events
{
    public sealed class RequestImportRoomTemplateEquipmentDialog
    {
    }

    public sealed class RequestImportExistingItemsDialog
    {
    }

    public sealed class RequestIntegrityRuleDialog
    {
    }

    public sealed class RequestRoomNameEditorDialog
    {
    }

    public sealed class RequestUpdateRoomTemplateDialog
    {
    }

    /// <summary>
    /// Asks for the change log of one article.
    /// </summary>
    public sealed class RequestArticleLogDialog
    {
        public RequestArticleLogDialog(int articleId)
        {
            ArticleId = articleId;
        }

        public int ArticleId { get; }
    }
}
