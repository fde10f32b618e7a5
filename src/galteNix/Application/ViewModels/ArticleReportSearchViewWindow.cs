/*
 * Holds two search windows. ArticleReportSearchViewWindow is a DynSearchViewWindow that can be
 * hosted through the IVulcanDialog interface: it exposes its handle, caption and focus, and it
 * reports the closing result through a single EventHandler<int> before the base class ends the
 * dialog. ArticleSearchViewWindow builds the article search field list. That list brackets the
 * article manager's own attributes with separators and ends with an article-specification entry
 * and an occurrence-specification entry.
 */
using galteNix;
using System;

using Desktop.Common.Dialogs.Legacy;
using Domain.Services.DynGUI;
using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using XSharp.Internal;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

#nullable enable
    public class ArticleReportSearchViewWindow : DynSearchViewWindow, IVulcanDialog
    {
        private EventHandler<int>? eDialogClosingEvent;

        /// <summary>
        /// The search dialog over the article fields: the article field tree on the left, the search
        /// rows on the right; its saved searches are those of type "ArticleReport".
        /// </summary>
        public ArticleReportSearchViewWindow(object oOwner, Project oProject)
            : base(oOwner, oProject)
        {
            oSplitWin.BuildSplitWin(new ArticleFieldTreeWindow(oSplitWin, oProject, new Point(0, 0), new Dimension(400, 400)), "ArticleReport");
        }

        /// <summary>
        /// Assigning replaces any earlier handler instead of adding to it.
        /// </summary>
        public virtual EventHandler<int>? DialogClosingEvent
        {
            get { return eDialogClosingEvent; }
            set { eDialogClosingEvent = value; }
        }

        public virtual unsafe IntPtr GetHandle()
        {
            return (IntPtr) Handle();
        }

        public virtual string GetCaption()
        {
            return Caption;
        }

        public virtual void Focus()
        {
            SetFocus();
        }

        [ClipperCallingConvention(new string[] { "nResult" })]
        public override __Usual EndDialog(params __Usual[] aParams)
        {
            // The result is the first argument, or NIL when none is passed.
            var uResult = aParams != null && aParams.Length >= 1 ? aParams[0] : __Usual._NIL;
            var nResult = (int) uResult;
            // The handler runs before base.EndDialog, so subscribers are told while the window is
            // still open. Without a handler nothing is raised.
            eDialogClosingEvent?.Invoke(this, nResult);
            // The original usual is passed on, not the int conversion.
            return base.EndDialog(uResult);
        }
    }

    public class ArticleSearchViewWindow : AbstractSearchViewWindow
    {
        private bool lShowPurchaseData = false;

        /// <summary>
        /// The advanced article search of the project (ArticleManager.GetAdvancedSearch).
        /// </summary>
        public ArticleSearchViewWindow(Window oOwner, Project oProject, bool lShowPurchaseData)
            : base(oOwner, oProject)
        {
            this.lShowPurchaseData = lShowPurchaseData;
        }

        [ClipperCallingConvention(new string[] { })]
        public override void BuildSearchFields(params __Usual[] aParams)
        {
            var oMan = (ArticleManager) oProject.ArticleManager;
            aSearchFields = new __Array();
            AAdd(aSearchFields, new SearchSeparatorAttribute());
            // The flag is set only around SearchAttribs and then reset to false, so the project's
            // article manager does not keep it for later callers.
            oMan.FilterPurchaseData = lShowPurchaseData;
            var aTmp = oMan.SearchAttribs();
            oMan.FilterPurchaseData = false;

            AAppend(aSearchFields, aTmp);
            AAdd(aSearchFields, new SearchSeparatorAttribute());
            AAdd(aSearchFields, new ArticleSpecSearchAttribute(oProject, Language.GetLang("LANG_CHOOSE_ARTICLE_SPESIFICATION")));
            // The occurrence filter is tied to the article through a.article_id on the outer query
            // and article_id on its own side.
            AAdd(aSearchFields, new OccurrenceSpecSearchAttribute(oProject, Language.GetLang("LANG_CHOOSE_OCCURRENCE_SPECIFICATION"), "a.article_id", "article_id"));
        }
    }
