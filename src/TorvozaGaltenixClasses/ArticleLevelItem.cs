/*
 * Wraps an Article as a leaf node under its article level in the tree. The parent id is the level
 * id. The id strings use the prefixes "Article" for the node and "ArticleLevel" for its parent,
 * and the label joins article number and name. Load and Save do nothing and return false, and the
 * article itself is exposed through DBItem.
 */
using System;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class ArticleLevelItem : LevelItemDBItemWrapper
    {
        /// <summary>The tree node of an article under its article level (nLevelId).</summary>
        public ArticleLevelItem(XSharp.__Usual nId, string cName, XSharp.__Usual oProject, int nLevelId) : base(Library_XSharp.Functions.FromDBToInt(nId), cName, (Project)XSharp.__Usual.ToObject(oProject))
        {
        	// The parent id is the level id, so for level 7 ParentStrId gives "ArticleLevel7",
        	// which matches that level's StrId.
        	this.nParentID = nLevelId;
        }

        #region data

        protected Article oArticle;

        #endregion

        #region access and assign

        public virtual Article Article
        {
            get { return this.oArticle; }
            set { this.oArticle = value; }
        }

        #endregion

        #region overridden properties

        public override Object DBItem
        {
            get
            {
                return oArticle;

            }
        }

        public override string Label
        {
            get
            {
                // This dereferences oArticle, which ArticleItemFactory.Create assigns right after
                // constructing the node.
                return oArticle.ArticleNumber + " - " + oArticle.Name;

            }
        }

        public override string ParentStrId
        {
            get
            {
                return "ArticleLevel" + nParentID.ToString();

            }
        }

        public override string StrId
        {
            get
            {
                return "Article" + nID.ToString();

            }
        }

        #endregion

        #region other methods

        public override bool Load(SQLQuery oQuery)
        {
            return false;

        }

        public override bool Save()
        {
            return false;

        }

        #endregion

    } // ArticleLevelItem
}
