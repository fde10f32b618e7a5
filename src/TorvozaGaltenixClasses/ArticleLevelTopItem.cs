/*
 * Represents the root node of the article tree. Its StrId is the string that
 * ArticleLevel.ParentStrId returns for levels without a parent, which attaches the top levels to
 * this node. The first level name from the project's article manager, lower-cased, is both the
 * child type and the caption of the single context menu entry. Load and Save do nothing and return
 * false.
 */
using System;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class ArticleLevelTopItem : LevelItem
    {
        /// <summary>The top node of the article tree.</summary>
        public ArticleLevelTopItem(XSharp.__Usual nId, XSharp.__Usual cName, XSharp.__Usual oProject)
        	: base(Library_XSharp.Functions.FromDBToInt(nId), Library_XSharp.Functions.FromDBToString(cName), (Project)XSharp.__Usual.ToObject(oProject))
        {
        }

        #region overridden properties

        public override string ChildType
        {
            get
            {
                String cResult;
                __Array aLevels;

                cResult = "";
                aLevels = (__Array)XSharp.RT.Functions.IVarGet(oProject.ArticleManager, "LevelNames");
                if (XSharp.RT.Functions.ALen(aLevels) > 0)
                {
                    // The first level name is the type of the nodes directly below the root.
                    cResult = XSharp.Core.Functions.Lower((String)aLevels[1-1]);
                }
                return cResult;

            }
        }

        public override __Array ContextMenuAIDs
        {
            get
            {
                __Array aRetArr;
                __Array aLevels;

                aRetArr = new __Array();
                aLevels = (__Array)XSharp.RT.Functions.IVarGet(oProject.ArticleManager, "LevelNames");
                if (XSharp.RT.Functions.ALen(aLevels) > 0)
                {
                    XSharp.RT.Functions.AAdd(aRetArr, new __Array(new __Usual[] { 1054, Languages.Language.GetLang("LANG_NEW") + " " + XSharp.Core.Functions.Lower((String)aLevels[1-1]), true }));
                }
                else
                {
                    // With no level names the menu stays empty, and an information box is shown
                    // every time this property is read.
                    Library_XSharp.Functions.InformationBox("No levels defined", "System administrator needs to define article levels", null);
                }

                return aRetArr;
            }
        }

        public override string Label
        {
            get
            {
                return cName;
            }
        }
         

        public override string StrId
        {
            get
            {
                // This must stay equal to the root string in ArticleLevel.ParentStrId, or levels
                // without a parent lose their place in the tree.
                return "ArtcleRootItem";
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

    } // ArticleLevelTopItem
}
