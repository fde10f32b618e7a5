/*
 * Ties a picture to an article by giving the base picture logic the image table and the article
 * key column.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// Picture that belongs to an Article
    /// </summary>
    public class ArticlePicture : DBItemPicture
    {
        #region constructor

        public ArticlePicture(Project oProject, int nID, String cTime, String cUser, String cNote, int nPosition, bool lEditable) : base(oProject, nID, cTime, cUser, cNote, nPosition) 
        {
            _cTable = "article_image";
            _cItemAtt = "article_id";
            // The stored flag is the negation of the lEditable argument.
            this.lEditable = !lEditable;
        }

        #endregion
    }
}
