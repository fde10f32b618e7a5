/*
 * Saves a dialog that edits several room items at once. When something has changed and check boxes
 * are shown, it walks the GUI element bindings. For each binding whose first entry is a ticked
 * logical element, it reads the bound element's value and assigns it to a RoomCollection built
 * over the dialog's items. It then saves that collection and asks the owner to update its
 * selection. Without check boxes the base save runs, and when nothing changed it returns false.
 */
using XSharp;
using VO;
using Xs = XSharp;
using Torvoza.Galtenix.Classes;
using static Library_XSharp.Functions;

public class RoomMulipleDBItemDetailDialog : MultipleDBItemDetailDialog
{
#pragma warning disable 162
    #region implementation
    public override bool Save(params __Usual[] args)
    {
        int nItems;
        int n;
        GUIElement oGE;
        __Usual oValue;
        __Usual oIdent;
        bool lResult = false;
        // The collection is handed the dialog's item array before any value is assigned to it.
        var oItem = new RoomCollection(oProject);
        oItem.Items = aItems;
        if (lHasChanged)
        {
            ShowWaitCursor();
            if (lWithCheckBoxes)
            {
                nItems = (int)Xs.RT.Functions.ALen(aGUIElementBindings);
                // XSharp arrays are 1-based in ALen terms, so the loop runs from 1 to nItems and
                // indexes with n - 1.
                for (n = 1; n <= nItems; n += 1)
                {
                    // Only rows whose first entry is a GUIElementLogical with a true Value are
                    // saved. Unticked rows are skipped.
                    if (Xs.RT.Functions.IsInstanceOfUsual(((IIndexer)aGUIElementBindings[n - 1])[0], "GUIElementLogical") && (bool)((GUIElementLogical)__Usual.ToObject(((IIndexer)aGUIElementBindings[n - 1])[0])).Value)
                    {
                        oGE = (GUIElement)__Usual.ToObject(((IIndexer)aGUIElementBindings[n - 1])[1]);
                        if (oGE is GUIElementButton)
                        {
                            // A button element supplies its own Value. Any other element is read
                            // from its control through the instance variable named in the
                            // binding's third entry.
                            oValue = oGE.Value;
                        }
                        else
                        {
                            oValue = Xs.RT.Functions.IVarGet(oGE.Control, (string)((IIndexer)aGUIElementBindings[n - 1])[2]);
                        }
                        oIdent = __Usual._NIL;
                        // Only a five-entry binding carries an identifier in its fifth entry.
                        // Shorter bindings pass NIL.
                        if (Xs.RT.Functions.ALen((__Array)__Usual.ToObject(aGUIElementBindings[n - 1])) == 5)
                        {
                            oIdent = ((IIndexer)aGUIElementBindings[n - 1])[4];
                        }
                        oItem.AssignValue((__Symbol)((IIndexer)aGUIElementBindings[n - 1])[3], oIdent, oValue);
                    }
                }
                lResult = oItem.Save();
                // The owner is told to update its selection only if it has a Notify method, and
                // this happens whatever Save returned.
                if (Xs.RT.Functions.IsMethod(__Usual.ToObject(Owner), "Notify"))
                {
                    Xs.RT.Functions.Send(Owner, "Notify", new __Symbol("UpdateSelected"));
                }
            }
            else
                lResult = base.Save();
            ShowNormalCursor();
        }
        return lResult;
    }

    #endregion
#pragma warning restore 162
}
