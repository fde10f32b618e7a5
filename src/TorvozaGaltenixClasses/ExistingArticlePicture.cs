/*
 * Binds a picture item to the existing_article_image table and its existing_article_id link
 * column, passing every constructor argument unchanged to DBItemPicture.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix;
using XSharp.RT;
using XSharp;
namespace Torvoza.Galtenix.Classes
{
    public class ExistingArticlePicture : DBItemPicture
    {
        public ExistingArticlePicture(Project oProject, int nID, string cTime, string cUser, string cNote, int nPosition) : base(oProject, nID, cTime, cUser, cNote, nPosition)
        {
            this._cTable = "existing_article_image";
            this._cItemAtt = "existing_article_id";
        }
    }
}
