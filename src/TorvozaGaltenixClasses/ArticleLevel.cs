/*
 * Represents one node of the article level tree, stored as a row of article_func_structure with a
 * number, a name, a parent level and a view type. Its display texts come from the level names held
 * by the project's article manager, picked by the node's ClassDepth: TypeText names this node's
 * level and ChildType names the level below it. Setters record edits in lHasChanged. Save turns
 * the new, deleted or changed state into an INSERT, DELETE or UPDATE and clears the flags only
 * when that statement succeeds. Load refreshes number, parent, article count and view type from a
 * query row.
 */
using System;
using System.Globalization;
using Torvoza.Galtenix.Classes;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class ArticleLevel : LevelItem
    {
        /// <summary>A level of the article tree: id, name, project, number, parent level and number of articles in it.</summary>
        public ArticleLevel(__Usual nId, __Usual cName, __Usual oProject, __Usual cNumber, __Usual nParentId, __Usual nNoMembers)
        	: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)__Usual.ToObject(oProject))
        {
        	this.cNumber = Library_XSharp.Functions.FromDBToString(cNumber);
        	this.nParentID = Library_XSharp.Functions.FromDBToInt(nParentId);
        	this.nNoMembers = Library_XSharp.Functions.FromDBToInt(nNoMembers);
        	this.cViewType = "";
        }

        #region data

        protected string cNumber;
        protected string cViewType;

        #endregion

        #region overridden properties

        public override string ChildType
        {
            get
            {
                __Array aLevels;

                aLevels = (__Array)XSharp.RT.Functions.IVarGet(oProject.ArticleManager, "LevelNames");
                // Indexing is zero-based, so the child name is the entry at ClassDepth+1. For
                // example, with ClassDepth 0 and names [Group, Subgroup], ALen is 2, which is not
                // below 2, so the result is "Subgroup". With only [Group], the result is an empty
                // string.
                if (XSharp.RT.Functions.ALen(aLevels) < (ClassDepth + 2)) 
                {
                    return "";
                }
                return (String)aLevels[(ClassDepth + 2) - 1];

            }
        }

        public override __Array ContextMenuAIDs
        {
            get
            {
                __Array aRetArr;
                string cItemType;

                aRetArr = new __Array();
                cItemType = "";
                // The "new" entry is added only when a level name exists below this one. Each
                // entry is an array holding a number, a caption and a flag.
                if (!string.IsNullOrWhiteSpace(ChildType))
                {
                    cItemType = Library_XSharp.Functions.EscapeAmpersand(ChildType);
                    // In UI cultures other than English the type name is lower-cased inside the
                    // caption. English keeps the name as written, for example "New Subgroup".
                    if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName != "en")
                    {
                        cItemType = XSharp.Core.Functions.Lower(cItemType);
                    }
                    XSharp.RT.Functions.AAdd(aRetArr, new __Array(new __Usual[] { 1054, Languages.Language.GetLang("LANG_NEW") + " " + cItemType, true }));
                }
                cItemType = Library_XSharp.Functions.EscapeAmpersand(TypeText);
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName != "en")
                {
                    cItemType = XSharp.Core.Functions.Lower(cItemType);
                }
                XSharp.RT.Functions.AAdd(aRetArr, new __Array(new __Usual[] { 1063, Languages.Language.GetLang("LANG_EDIT") + " " + cItemType, true }));
                // The flag for the delete entry is true only when the level has no children or the
                // user has full admin rights.
                XSharp.RT.Functions.AAdd(aRetArr, new __Array(new __Usual[] { 1064, Languages.Language.GetLang("LANG_DELETE") + " " + cItemType, XSharp.RT.Functions.ALen(aChildren) == 0 || oProject.User.AdmRights == Domain.PermissionLevel.Full }));
                XSharp.RT.Functions.AAdd(aRetArr, new __Array(new __Usual[] { 1145, __Usual._NIL, true }));

                return aRetArr;
            }
        }

        public override string Label
        {
            get
            {
                // The number is trimmed, so number " 12 " and name "Pumps" give "12 - Pumps".
                return XSharp.Core.Functions.AllTrim(cNumber) + " - " + cName;
            }
        }

        #endregion

        #region access and assign

        public virtual string Number
        {
            get { return this.cNumber; }
            set
            {
                if (!Library_XSharp.Functions.StrEquals(value, cNumber))
                {
                    cNumber = value;
                    lHasChanged = true;
                }
            }
        }

        public override string ParentStrId
        {
            get
            {
                // A level whose parent id is below 1 hangs under the root node. "ArtcleRootItem"
                // is the same string that ArticleLevelTopItem.StrId returns.
                if (nParentID >= 1) 
                {
                    return "ArticleLevel" + nParentID.ToString();
                }
                return "ArtcleRootItem";

            }
        }

        public override string StrId
        {
            get
            {
                return "ArticleLevel" + nID.ToString();

            }
        }

        public override string TypeText
        {
            get
            {
                __Array aLevels;

                aLevels = (__Array)XSharp.RT.Functions.IVarGet(oProject.ArticleManager, "LevelNames");
                // Same lookup as ChildType, one entry earlier: with ClassDepth 0 this is the first
                // name.
                if (XSharp.RT.Functions.ALen(aLevels) < (ClassDepth + 1)) 
                {
                    return "";
                }
                return (String)aLevels[(ClassDepth + 1) - 1];

            }

        }

        public virtual string ViewType
        {
            set
            {
                if (!Library_XSharp.Functions.StrEquals(value, cViewType))
                {
                    cViewType = value;
                    lHasChanged = true;
                }
            }
            get
            {
                return cViewType;
            }

        }

        #endregion

        #region other methods

        public override bool Load(SQLQuery oQuery)
        {
            if (oQuery == null)
            {
                return false;
            }

            // The number is trimmed here as well, so Label and Save see it without padding.
            cNumber = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.AsString(oQuery.FieldGetByName("no")));
            nParentID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("parent"));
            nNoMembers = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("no_articles"));
            cViewType = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("view_type"));
            return true;

        }


        public override bool Save()
        {
            SQLQuery oQuery;

            // An existing level that is not deleted and not changed needs no write, and this
            // counts as success.
            if ((!lNew) && (!lDeleted) && (!lHasChanged))
            {
                return true;
            }

            // lNew is checked before lDeleted, so a level that is both new and deleted takes the
            // insert branch.
            if (lNew)
            {
                // A new level without a number is rejected before anything is written.
                if (string.IsNullOrWhiteSpace(cNumber))
                {
                    return false;

                }
                // The id is drawn from the sequence before the insert, so nID holds that value
                // from this point on, even if the insert fails.
                oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "article_func_structure_id_seq" }));
                if (!oQuery.Success) 
                {
                    oQuery.Close();
                    return false;

                }
                nID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGet(1));
                oQuery.Close();
                // Only id, number, name and parent are inserted, and the view type is not written
                // here.
                oQuery = new SQLQuery("INSERT INTO article_func_structure (level_id, no, name, parent) VALUES (?,?,?,?)", 
                    new __Array(new __Usual[] { nID, cNumber, cName, nParentID }), new __Array(new __Usual[] { false, true, true, true }));

            }

            else if (lDeleted) 
            {
                oQuery = new SQLQuery("DELETE FROM article_func_structure WHERE level_id = ?", 

                    new __Array(new __Usual[] { nID }));

            }

            else 
            {
                // The update writes number, name and view type. The parent is not updated.
                oQuery = new SQLQuery("UPDATE article_func_structure SET no = ?, name = ?, view_type=? WHERE level_id = ?", new __Array(new __Usual[] { cNumber, cName, cViewType, nID }), new __Array(new __Usual[] { false, false, true, false }));

            }


            // The flags are cleared only on success, so after a failure the same state is saved
            // again on the next call.
            if (oQuery.Success)
            {
                lNew = false;
                lDeleted = false;
                lHasChanged = false;
                oQuery.Close();
                return true;
            }

            oQuery.Close();
            return false;

        } // Save

        #endregion

    } // ArticleLevel
}
