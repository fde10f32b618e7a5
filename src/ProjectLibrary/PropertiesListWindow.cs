/*
 * Lets the user edit the selected list-view row in a dialog, opened by double-click or by calling
 * Properties directly. Properties reads the row's text for each entry in aListViewColumFields and
 * passes those texts, with the column names and types, to a DynamicGUIDialog. If the dialog
 * returns 1, each edited value is written back to the row and returned. Otherwise the method
 * returns null.
 */
using XSharp;
using Languages;

public class PropertiesListWindow : ListWindow
{
    private const int ShowCentered = 3;

    protected string cDialogCaption;
    protected __Array aDialogElementWidths;
    protected __Array aDialogCharacterWidths;

    public override __Usual ListViewMouseButtonDoubleClick(params __Usual[] args)
    {
        // Uses the first argument as the event, or NIL when no arguments are given.
        __Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;

        base.ListViewMouseButtonDoubleClick(new __Usual[] { oEvent });
        Properties();

        return __Usual._NIL;
    }

    public virtual __Usual Properties(params __Usual[] args)
    {
        uint uiLength;
        __Array aInstance;
        __Array aValues;

        VO.ListViewItem oLVI = GetSelectedItem();
        if (!XSharp.RT.Functions.Empty((object)oLVI))
        {
            uiLength = XSharp.RT.Functions.ALen(aListViewColumFields);
            aInstance = XSharp.RT.Functions.ArrayCreate(uiLength);
            for (int i = 0; i < uiLength; i++)
            {
                aInstance[i] = oLVI.GetText(XSharp.RT.Functions.String2Symbol((string)aListViewColumFields[i]));
            }
            // Fills the caption only when it is empty and keeps it in the field for later calls.
            if (XSharp.RT.Functions.Empty(cDialogCaption))
            {
                cDialogCaption = Language.GetLang("LANG_PROPERTIES");
            }
            DynamicGUIDialog oDD = new DynamicGUIDialog(this, 1, cDialogCaption, aListViewColumNames, aListViewColumType, aInstance, true, aDialogElementWidths, aDialogCharacterWidths);
            oDD.Show(ShowCentered);
            if (oDD.Result == 1)
            {
                aValues = oDD.Values;
                for (int i = 0; i < uiLength; i++)
                {
                    // Each column gets the value both as display text and as its stored value.
                    oLVI.SetText(XSharp.RT.Functions.AsString(aValues[i]), XSharp.RT.Functions.String2Symbol((string)aListViewColumFields[i]));
                    oLVI.SetValue(aValues[i], XSharp.RT.Functions.String2Symbol((string)aListViewColumFields[i]));
                    oListView.SetItemAttributes(oLVI);
                }
                return aValues;
            }
        }

        // Reached when no row is selected or the dialog result is not 1.
        return (__Array)null;
    }
}
