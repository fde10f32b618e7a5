/*
 * Shows a modal search prompt and hands back the text the user typed.
 * SimpleSearchDialogStarter.Start stores the previous search and passes BuildWindow to
 * VulcanDialogService.ShowDialog, which calls it with the parent handle. BuildWindow builds a
 * SimpleSearchDialog pre-filled with that text and keeps it for the Window property. In the
 * dialog, the Search button's Search method runs Ok, which copies the field into SearchString and
 * ends with 1. Cancel ends with 0, and the Cancel button's WM_COMMAND in Dispatch also ends the
 * dialog, neither of them filling SearchString.
 */
using System;
using System.Collections.Generic;
using XSharp;
using RT = XSharp.RT.Functions;
using Desktop.Common.Dialogs.Legacy;

namespace Library_XSharp
{
    public class SimpleSearchDialogStarter
    {
        private string cPreviousSearch;
        private SimpleSearchDialog oWindow;

        public SimpleSearchDialogStarter()
        {
            // Starts empty, so a dialog built before any Start call shows an empty field.
            this.cPreviousSearch = "";
        }

        /// <summary>
        /// Null until BuildWindow has run; holds the dialog from the latest BuildWindow call.
        /// </summary>
        public virtual SimpleSearchDialog Window
        {
            get { return this.oWindow; }
        }

        /// <summary>
        /// oDialogParams is not read; the dialog gets its text only from the stored previous
        /// search.
        /// </summary>
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
        {
            oWindow = new SimpleSearchDialog(oParentPointer, cPreviousSearch);
            return oWindow;
        }

        public virtual void Start(string cPreviousSearch)
        {
            this.cPreviousSearch = cPreviousSearch;
            // The field must be assigned above first, because BuildWindow reads it when the
            // service invokes the delegate.
            VulcanDialogService.ShowDialog(new Func<IntPtr, IEnumerable<object>, IVulcanDialog>(BuildWindow));
        }
    }

    public partial class SimpleSearchDialog : VO.DialogWindow, IVulcanDialog
    {
        private const int WM_CLOSE = 0x0010;
        private const int WM_COMMAND = 0x0111;
        /// <summary>
        /// IDCANCEL is also the Cancel button's control id, so its click reaches Dispatch as
        /// WM_COMMAND with wParam 2.
        /// </summary>
        private const int IDCANCEL = 2;

        protected SearchSLE oSLE;
        /// <summary>
        /// Written only by Ok, so it stays null after Cancel or a close.
        /// </summary>
        public string SearchString;

        private EventHandler<int> eDialogClosingEvent;

        /// <summary>
        /// A modal dialog over the parent window with the search field, holding the previous
        /// search, and the Search and Cancel buttons.
        /// </summary>
        public SimpleSearchDialog(IntPtr oParent, string cPreviousSearch)
            : base(oParent, null, true)
        {
            this.Caption = Languages.Language.GetLang("LANG_SEARCH");
            this.Size = new VO.Dimension(300, 110);
            oSLE = new SearchSLE(this, 100, new VO.Point(10, 45), new VO.Dimension(270, 22));
            // A null previous search becomes an empty field.
            oSLE.TextValue = cPreviousSearch ?? "";
            var oSearchButton = new VO.PushButton(this, 1, new VO.Point(110, 10), new VO.Dimension(80, 24), Languages.Language.GetLang("LANG_SEARCH"));
            // The name Search matches the Search method below.
            oSearchButton.HyperLabel = new VO.HyperLabel(new __Symbol("Search"), Languages.Language.GetLang("LANG_SEARCH"));
            var oCancelButton = new VO.PushButton(this, IDCANCEL, new VO.Point(200, 10), new VO.Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
            oCancelButton.HyperLabel = new VO.HyperLabel(new __Symbol("Cancel"), Languages.Language.GetLang("LANG_CANCEL"));
        }

        public virtual EventHandler<int> DialogClosingEvent
        {
            get { return eDialogClosingEvent; }
            set { eDialogClosingEvent = value; }
        }

        public virtual void Focus()
        {
            this.SetFocus();
        }

        public virtual unsafe IntPtr GetHandle()
        {
            return (IntPtr)this.Handle();
        }

        public virtual string GetCaption()
        {
            return this.Caption;
        }

        public override __Usual Destroy(params __Usual[] args)
        {
            // The handler, when one is set, gets 0 before the base window is destroyed.
            if (this.eDialogClosingEvent != null)
            {
                this.eDialogClosingEvent(this, 0);
            }
            return base.Destroy();
        }

        public virtual __Usual Cancel(params __Usual[] args)
        {
            this.EndDialog(0);
            return __Usual._NIL;
        }

        public override __Usual Dispatch(params __Usual[] args)
        {
            __Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            // A WM_COMMAND whose wParam is exactly 2 ends the dialog here and returns 1, so the
            // base handler never sees it.
            if (__Usual.__InexactEquals(RT.IVarGet(__Usual.ToObject(oEvent), "Message"), WM_COMMAND) && __Usual.__InexactEquals(RT.IVarGet(__Usual.ToObject(oEvent), "wParam"), IDCANCEL))
            {
                this.EndDialog();
                return 1;
            }
            else if (__Usual.__InexactEquals(RT.IVarGet(__Usual.ToObject(oEvent), "Message"), WM_CLOSE))
            {
                // WM_CLOSE still reaches the base handler, but 1 is reported whatever it returns.
                base.Dispatch(oEvent);
                return 1;
            }
            return base.Dispatch(oEvent);
        }

        public virtual __Usual Ok(params __Usual[] args)
        {
            // SearchString is read from the field at click time; result 1 marks acceptance,
            // against 0 from Cancel.
            SearchString = (string)oSLE.TextValue;
            this.EndDialog(1);
            return __Usual._NIL;
        }

        public virtual __Usual Search(params __Usual[] args)
        {
            // Search and Ok share one path, so the button and Ok give the same result.
            this.Ok();
            return __Usual._NIL;
        }
    }
}
