/*
 * Lists the individuals of one offered article at one level item and lets the user edit or remove
 * them. Load, inherited from PurchaseOccurrenceInRoomWindow, stores the article in oItem and fills
 * the list through GetOccurrenceObjectsFromItem, which filters the article's individuals by
 * oLevelItem, so the LevelItem setter needs a value before loading. Editing goes through a
 * four-field dialog built in Properties. After a delete or removal, UpdateAggregated reloads the
 * row selected in the linked article window so its counts follow.
 */
using Torvoza.Galtenix.Dal;

using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using App = Library_XSharp.Functions;
using Functions = Library_XSharp.Functions;

public class IndividualWindow : PurchaseOccurrenceInRoomWindow
{
    /// <summary>
    /// Level item that picks which individuals of the article are listed and removed; it is
    /// assigned only through the LevelItem setter.
    /// </summary>
    protected LevelItem oLevelItem = null!;
    protected int nRemoveMenuId = 0;

    public virtual LevelItem LevelItem { set { oLevelItem = value; } }

    public IndividualWindow(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, oListType)
    {
    }

    /// <summary>
    /// Calls _Delete directly instead of base.Delete, so the owner reload done by
    /// PurchaseOccurrenceInRoomWindow.Delete does not run here; the linked article window is
    /// updated afterwards instead.
    /// </summary>
    public override void Delete(params __Usual[] a)
    {
        _Delete(Language.GetLang("LANG_CONFIRM_DELETE_INDIVIDUAL_WARNING") + " '" + Language.GetLang("LANG_REMOVE_INDIVIDUALS") + "'");
        UpdateAggregated();
        return;
    }

    public override void DoOpen(DBRecord oItem)
    {
        Properties(oItem);
    }

    public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        // Any record other than an offered article yields an empty list rather than a cast
        // failure.
        if (!oItem.IsInstanceOf(f._offeredarticle))
        {
            Functions.DebugOutput();
            return new __Array();
        }
        base.GetOccurrenceObjectsFromItem(oItem);
        // Only the individuals that belong to oLevelItem are listed.
        return ((OfferedArticle)oItem).Individuals(oLevelItem);
    }

    public override __Usual MenuInit(params __Usual[] a)
    {
        __Usual oMenuInitEvent = a.Length >= 1 ? a[0] : __Usual._NIL;

        if (!oMenuInitEvent.Empty())
        {
            _Menu oMenu = (_Menu)oMenuInitEvent.GetIVar("Menu").ToObject();

            if (!oMenu.Empty())
            {
                // The remove item, identified by nRemoveMenuId, is enabled whenever the list has
                // rows, whether or not any are selected.
                if (oListView.ItemCount > 0)
                    oMenu.EnableItem(nRemoveMenuId);
                else
                    oMenu.DisableItem(nRemoveMenuId);

                // Item 1151 needs at least one selected row, and item 1153 below needs exactly
                // one; for example, two selected rows enable 1151 and disable 1153.
                if (SelectedCount == 0)
                    oMenu.DisableItem(1151);
                else
                    oMenu.EnableItem(1151);

                if (SelectedCount == 1)
                    oMenu.EnableItem(1153);
                else
                    oMenu.DisableItem(1153);
            }
        }
        return __Usual._NIL;
    }

    public override DBRecord Properties(DBRecord oItem)
    {
        string cAltIDCaption = "";
        GUIElement oGUIElement;
        __Array aValues;

        // Works on the row selected in the list; with nothing selected it returns null without
        // showing a dialog.
        ArticleIndividual oSelectedItem = (ArticleIndividual)GetSelectedDBRecord();
        if (oSelectedItem.Empty())
            return null;

        DynamicGUIDrawer aGuiElementsList = new();
        oGUIElement = new GUIElementText(new VO.Dimension(200, 20));
        oGUIElement.DefaultVal = oSelectedItem.AlternativID;

        //hent alternativt ID navn fra brukerpreferanser.
        cAltIDCaption = oProject.GetPreferenceValue("alt-id-custom");
        aGuiElementsList.Add(
            (string.IsNullOrEmpty(cAltIDCaption) ? Language.GetLang("LANG_ALT_ID") : cAltIDCaption) + ":",
            oGUIElement
            );
        oGUIElement = new GUIElementText(new VO.Dimension(200, 20));
        oGUIElement.DefaultVal = oSelectedItem.SerialNo;
        aGuiElementsList.Add(
            Language.GetLang("LANG_SERIAL_NO") + ":",
            oGUIElement
            );

        oGUIElement = new GUIElementText(new VO.Dimension(200, 20));
        oGUIElement.DefaultVal = oSelectedItem.BarCode;
        aGuiElementsList.Add(
            Language.GetLang("LANG_BARCODE") + ":",
            oGUIElement
            );

        oGUIElement = new GUIElementMultiLine(new __Array(200, 8), 2);
        oGUIElement.DefaultVal = oSelectedItem.Note;
        aGuiElementsList.Add(
            Language.GetLang("LANG_NOTE") + ":",
            oGUIElement
            );

        // Values come back in the order the fields were added: alternative ID, serial number,
        // barcode, note. The assignments below rely on that order.
        DynamicGUIDialog oDynamicGUIDialog = new DynamicGUIDialog(this, 1, Language.GetLang("LANG_EDIT"), aGuiElementsList);

        // Users whose TenderRights value is above 1 still see the dialog, but read-only.
        if ((int)oProject.User.TenderRights > 1)
            oDynamicGUIDialog.SetReadOnly(true);

        oDynamicGUIDialog.Show();

        // The record is written and saved only when the dialog returns 1. Otherwise the selected
        // record is returned unchanged.
        if ((int)oDynamicGUIDialog.Result == 1)
        {
            aValues = oDynamicGUIDialog.Values;
            oSelectedItem.AlternativID = (string)aValues[0];
            oSelectedItem.SerialNo = (string)aValues[1];
            oSelectedItem.BarCode = (string)aValues[2];
            oSelectedItem.Note = (string)aValues[3];

            oSelectedItem.Save();
            // Refreshes the record's row in the list so the edited values show without a full
            // reload.
            this._UpdateItem(oSelectedItem, f._update);
        }

        return oSelectedItem;
    }

    public virtual void RemoveIndividuals(params __Usual[] a)
    {
        // Needs a loaded article in oItem and a yes answer. The list and the article window are
        // refreshed only if RemoveIndividuals reports success.
        if (!oItem.Empty() && App.YesNoBox(Language.GetLang("LANG_INDIVIDUAL"), Language.GetLang("LANG_REMOVE_INDIVIDUAL"), this))
        {
            if (((OfferedArticle)oItem).RemoveIndividuals(oLevelItem))
            {
                this.Refresh();
                this.UpdateAggregated();
            }
        }
        return;
    }

}
