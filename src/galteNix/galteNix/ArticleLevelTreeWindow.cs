/*
 * Tree window of article levels that adds article actions to the generic level tree: assigning a
 * tender group, moving dropped articles to a level after confirmation, renaming after
 * confirmation, deleting only with write permission, and setting a level's view filter in a
 * dialog. These actions go through the project's ArticleManager; once a view filter is saved, its
 * view filter manager is told, so the level data is reloaded on the next lookup. Focus gained by
 * the tree is passed to the attached view window, and selection changes reach the base class only
 * when the new node holds a LevelItem.
 */
using System.Collections.Generic;
using Domain;
using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using XSharp.RT;
using Article = Torvoza.Galtenix.Classes.Article;

namespace galteNix
{
    /// <summary>
    /// Window with the tree of levels
    /// </summary>
    public class ArticleLevelTreeWindow : AbstractLevelItemTreeWindow
    {
        /// <summary>
        /// Set through ViewWindow; while it is empty, TreeViewFocusChanged forwards nothing.
        /// </summary>
        protected AbstractViewWindow oViewWindow;

        public virtual AbstractViewWindow ViewWindow
        {
            set
            {
                oViewWindow = value;
            }
        }

        // Assigns a tender group to the selected article level
        public virtual void AssignTenderGroup(params __Usual[] args)
        {
            ArticleManager oMan;
            int nLevelID;
            oMan = (ArticleManager)oProject.ArticleManager;

            nLevelID = GetSelectedLevelID();

            // A selected level ID of zero skips the assignment.
            if (nLevelID != 0)
            {
                oMan.AssignTenderGroupToArticleLevel(nLevelID);
            }
        }

        // Function to delete Level from tree
        public override void DeleteLevel(params __Usual[] args)
        {
            // Without Write rights on EquipmentRights the call does nothing and shows no message.
            if (oProject.User.EquipmentRights == PermissionLevel.Write)
            {
                base.DeleteLevel();
            }
        }

        public override bool DoMove(__Array aObjects, LevelItem oToLevelItem)
        {
            ArticleManager oArticleManager;
            int i;
            uint nValue;
            uint nCount;
            bool lMoved = false;

            oArticleManager = (ArticleManager)oProject.ArticleManager;

            // Drops on anything other than an ArticleLevel do nothing and return false.
            if (Functions.IsInstanceOfUsual(oToLevelItem, "ArticleLevel"))
            {
                i = oToLevelItem.ID;

                // The user is asked only when the target ID is positive; declining leaves every
                // article where it was.
                if (i > 0 && Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_MOVE_ARTICLE"), Language.GetLang("LANG_CONFIRM_MOVE_ARTICLE"), this))
                {
                    Article oArticle;
                    nCount = Functions.ALen(aObjects);
                    // The loop counts from 1 while the array is indexed from 0, so nValue 1 reads
                    // aObjects[0]; entries that are not Article are skipped.
                    for (nValue = 1; nValue <= nCount; nValue++)
                    {
                        if (Functions.IsInstanceOfUsual(aObjects[(int)nValue - 1], "Article"))
                        {
                            oArticle = (Article)__Usual.ToObject(aObjects[(int)nValue - 1]);

                            // Articles already on the target level are not moved again.
                            if (oArticle.ArticleFuncLevel != i)
                            {
                                oArticleManager.MoveArticle(oArticle.ID, i);
                            }
                        }
                    }
                    // Set once the user has confirmed, whether or not any article actually changed
                    // level.
                    lMoved = true;
                }
            }
            return lMoved;
        }

        // Function to insert context menu options
        public override __Usual MenuInit(params __Usual[] args)
        {
            // The first argument is the menu event, and NIL when it is missing.
            __Usual oME = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            DynamicMenu oMenu;
            LevelItem oItem;
            // The base entries are added first, so the view filter entry comes after them.
            base.MenuInit(oME);
            if (Functions.IsInstanceOfUsual(Functions.IVarGet(__Usual.ToObject(oME), "Menu"), "DynamicMenu"))
            {
                oMenu = (DynamicMenu)__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(oME), "Menu"));
                oItem = GetSelectedLevelItem();

                oMenu.AppendItem(-1);
                // The view filter entry is offered only for ArticleLevel nodes and calls
                // SetViewFilter by symbol.
                if (Functions.IsInstanceOfUsual(oItem, "ArticleLevel"))
                {
                    oMenu.Add(Language.GetLang("LANG_VIEW_FILTER"), new __Symbol("SetViewFilter"), 1, true, 1);
                }
            }
            return __Usual._NIL;
        }

        // Function to rename level
        public override void RenameLevel(params __Usual[] args)
        {
            if (Library_XSharp.Functions.OkCancelBox(Language.GetLang("LANG_RENAME_LEVEL"), Language.GetLang("LANG_CONFIRM_RENAME_ARTICLE_LEVEL"), this))
            {
                base.RenameLevel();
                // After renaming, the owner, if it has LevelSelectionChanged, gets the selected
                // level ID so it can refresh.
                if (Functions.IsMethod(__Usual.ToObject(Owner), "LevelSelectionChanged"))
                {
                    Functions.Send(Owner, new __Symbol("LevelSelectionChanged"), GetSelectedLevelID());
                }
            }
        }

        public virtual void SetViewFilter(params __Usual[] args)
        {
            // The empty string comes first, so the combo box offers an empty choice ahead of the
            // view types.
            __Array aFilter = new __Array(new __Usual[] { "" });
            ArticleManager oManager;
            List<string> aViewType;
            DynamicGUIDrawer oGUIDrawer;
            GUIElementDBItemContainer oContainer;
            GUIElementComboBox oViewElement;

            oManager = (ArticleManager)oProject.ArticleManager;
            aViewType = oManager.ArticleViewFilterManager.GetAllViewTypes();
            // When there are no view types at all, no dialog is shown.
            if (aViewType != null && aViewType.Count > 0)
            {
                for (int nPos = 0; nPos <= aViewType.Count - 1; nPos++)
                {
                    Functions.AAdd(aFilter, aViewType[nPos]);
                }

                oGUIDrawer = new DynamicGUIDrawer();
                oContainer = new GUIElementDBItemContainer();
                oViewElement = new GUIElementComboBox(aFilter);

                // Binds the combo box's TextValue to the viewtype field of the record being
                // edited.
                oGUIDrawer.Add(Language.GetLang("LANG_VIEW_FILTER"), oContainer.bind(oViewElement, new __Symbol("TextValue"), new __Symbol("viewtype")));

                // The dialog edits the selected level item; only a result of 1 tells the manager
                // to mark level data stale.
                if (new DynamicDrawerDBRecordDialog(this, oGUIDrawer, oContainer, GetSelectedLevelItem(), Language.GetLang("LANG_VIEW_FILTER")).Show(3) == 1)
                {
                    oManager.ArticleViewFilterManager.NotifyViewFilterSet();
                }
            }
        }

        // TreeView focus change event
        public virtual __Usual TreeViewFocusChanged(params __Usual[] args)
        {
            // The focus event is the second argument; it is forwarded only when it reports
            // GotFocus and a view window is attached.
            __Usual oFocusChangeEvent = (args != null && args.Length >= 2) ? args[1] : __Usual._NIL;
            if (!Functions.Empty(oFocusChangeEvent) && !Functions.Empty((object)oViewWindow) && (bool)Functions.IVarGet(__Usual.ToObject(oFocusChangeEvent), "GotFocus"))
            {
                oViewWindow.TreeWindowGotFocus();
            }
            return __Usual._NIL;
        }

        // Change Selection
        public override __Usual TreeViewSelectionChanged(params __Usual[] args)
        {
            __Usual oTreeViewSelectionEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            __Usual oItem;
            oItem = ((TreeViewItem)__Usual.ToObject(Functions.IVarGet(__Usual.ToObject(oTreeViewSelectionEvent), "NewTreeViewItem"))).Value;
            // Nodes whose value is not a LevelItem are ignored and the base handler is not called.
            if (!Functions.IsInstanceOfUsual(oItem, "LevelItem"))
            {
                return __Usual._NIL;
            }
            return base.TreeViewSelectionChanged(oTreeViewSelectionEvent);
        }
    }
}
