/*
 * A dialog for looking up NKKN groups from the nkkn_group table. The user searches by text or
 * shows all groups, and SearchHelp runs the query and fills the list view. ListViewItemChanged
 * shows the description of the current item and enables the reference button only when the item
 * has a reference. ShowReference looks up the referenced group and inserts it next to the selected
 * item. SelectedNKKN returns code, name and description of the selection.
 */
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using VO;
using VOWin32APILibrary;
using XSharp;
using XSharp.Internal;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

#nullable enable
namespace Torvoza.Galtenix.Classes
{
    public class NKKNListWindow : ListSelectorDialog
    {
        protected SingleLineEdit oSLE;
        protected FixedText oDesc;
        protected Project oProject;
        protected PushButton oRefButton;

        public virtual __Array? SelectedNKKN
        {
            get
            {
                var oLBI = GetSelectedItem;
                if (Empty(oLBI))
                    return null;
                // The array holds code, name and description in that order, or is null when
                // nothing is selected.
                return new __Array { oLBI.GetText(String2Symbol("code")), oLBI.GetText(String2Symbol("name")), oLBI.GetText(String2Symbol("description")) };
            }
        }

        public override __Usual EditFocusChange(params __Usual[] aParams)
        {
            var uEvent = aParams != null && aParams.Length >= 1 ? aParams[0] : __Usual._NIL;
            var oEFC = (EditFocusChangeEvent) __Usual.ToObject(uEvent);
            
            // The base handler runs first. When the search field gains focus, the default push
            // button becomes 827, and SearchHelp later switches it to 1 after a search with hits.
            base.EditFocusChange(uEvent);
            if (oEFC.Control == oSLE && oEFC.GotFocus)
                DialogWindow_ChangeDefaultPB(this, 827);

            return __Usual._NIL;
        }

        public override __Usual ListViewItemChanged(params __Usual[] aParams)
        {
            var cReference = "";
            var oLBIEv = (ListViewItemEvent) __Usual.ToObject(aParams != null && aParams.Length >= 1 ? aParams[0] : __Usual._NIL);
            oDesc.TextValue = oLBIEv.ListViewItem.GetText(String2Symbol("description"));
            // A reference that is blank or "0" after trimming disables the reference button.
            cReference = XSharp.Core.Functions.AllTrim(oLBIEv.ListViewItem.GetText(String2Symbol("reference")));
            if (!Empty(cReference) && cReference != "0")
                oRefButton.Enable();
            else
                oRefButton.Disable();

            return __Usual._NIL;
        }

        [ClipperCallingConvention(new string[] { })]
        public virtual void Search(params __Usual[] aParams)
        {
            // An empty search text shows a message and runs no query.
            if (Empty(oSLE.TextValue))
            {
                InformationBox("", Language.GetLang("LANG_MUST_HAVE_SEARCH_CONDITION"), this);
                return;
            }

            // The text is wrapped in % signs and matched with ILIKE against both name and code, so
            // "pump" becomes "%pump%" and finds it anywhere, ignoring case. A % or _ typed by the
            // user also acts as a wildcard.
            var cPattern = "%" + oSLE.TextValue + "%";
            SearchHelp("SELECT * FROM nkkn_group WHERE name ILIKE ? OR code ILIKE ?", new __Array { cPattern, cPattern });
        }

        public virtual unsafe void SearchHelp(string cQuery, __Array? aParams)
        {
            ShowWaitCursor();
            // Redrawing of the list view is held back while it fills, and the
            // LockWindowUpdate(null) call below releases it.
            VOWin32APILibrary.Functions.LockWindowUpdate(this.oListView.Handle());

            var oQ = new SQLQuery(cQuery, aParams);
            if (oQ.Success)
            {
                FillListView(oQ);
                // With hits, the default button becomes 1. With none, a message appears and focus
                // returns to the search field. A failed query fills nothing and shows no message.
                if (oQ.RowCount > 0)
                    DialogWindow_ChangeDefaultPB(this, 1);
                else
                {
                    InformationBox("", Language.GetLang("LANG_NO_SEARCH_HITS"), (Window) __Usual.ToObject(this.Owner));
                    oSLE.SetFocus();
                }
            }
            // The query is closed, the window unlocked and the cursor restored whether or not the
            // query succeeded.
            oQ.Close();
            VOWin32APILibrary.Functions.LockWindowUpdate(null);
            ShowNormalCursor();
        }

        [ClipperCallingConvention(new string[] { })]
        public virtual void ShowAll(params __Usual[] aParams)
        {
            // No filter, so every group is listed.
            SearchHelp("SELECT * FROM nkkn_group", null);
        }

        [ClipperCallingConvention(new string[] { })]
        public virtual void ShowReference(params __Usual[] aParams)
        {
            ListViewItem? oLBI;
            ListViewItem? oLBIEv;
            var cCode = "";
            oLBIEv = (ListViewItem?) __Usual.ToObject(oListView.GetSelectedItem());
            if (!Empty(oLBIEv))
            {
                // The selected item's reference value is used as the code of the group to look up.
                cCode = oLBIEv!.GetText(String2Symbol("reference"));

                var oQ = new SQLQuery("SELECT * FROM nkkn_group WHERE code = ?", new __Array {cCode});
                // If the query fails or no group has that code, the list is left unchanged.
                if (oQ.Success && oQ.RowCount > 0)
                {
                    oLBI = new ListViewItem();
                    oLBI.SetText(FromDBToString(oQ.FieldGetByName("code")), String2Symbol("code"));
                    oLBI.SetText(FromDBToString(oQ.FieldGetByName("name")), String2Symbol("name"));
                    oLBI.SetText(FromDBToString(oQ.FieldGetByName("description")), String2Symbol("description"));
                    oLBI.SetText(FromDBToString(oQ.FieldGetByName("reference")), String2Symbol("reference"));
                    oLBI.Selected = true;
                    oLBI.Focused = true;

                    var nCurrentIndex = oLBIEv.ItemIndex;
                    // The referenced group is inserted at the selected item's index, marked
                    // selected and focused, and the list is scrolled to the next index.
                    oListView.InsertItem(oLBI, nCurrentIndex);
                    oListView.EnsureVisible((__Usual) (nCurrentIndex + 1), false);
                    oListView.SetFocus();
                }
                oQ.Close();
            }
        }
    }
}
