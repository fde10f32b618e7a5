using Languages;
using Torvoza.Galtenix.Classes;
using XSharp;

/// <summary>
/// The rooms a tender article occurs in, with the quantity bought and the quantity held as an
/// option in each room.
/// </summary>
public class TenderOIRWin : PurchaseOccurrenceInRoomWindow
{
    public TenderOIRWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, oListType)
    {
        var symRoom = new __Symbol("ROOM");
        aListViewColumFields = new __Array(new __Usual[] {
            new __Array(new __Usual[] { 2, symRoom, "RoomFunctionNumber" }), new __Array(new __Usual[] { 2, symRoom, "Name" }),
            "EquipmentListName", "Quantity", "QuantityOption" });
        aListViewColumNames = new __Array(new __Usual[] {
            Language.GetLang("LANG_ROOM_FUNC_NO") + ":", Language.GetLang("LANG_NAME") + ":", Language.GetLang("LANG_EQUIPMENT_LIST") + ":",
            Language.GetLang("LANG_QUANTITY") + ":", Language.GetLang("LANG_QUANTITY_OPTION") + ":" });
        aListViewColumWidth = new __Array(new __Usual[] { 10, 20, 12, 9, 9 });
        aListViewColumType = new __Array(new __Usual[] { "", "", "", "I", "I" });
        BuildListView();
    }

    /// <summary>The rooms of the tender article chosen in the tender's article list.</summary>
    public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
    {
        return ((TenderArticle)oItem).Occurrences;
    }

    /// <summary>
    /// The selected rooms buy what they held as an option and hold as an option what they bought;
    /// each changed occurrence is saved.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void SwapBuyOptionValues(params __Usual[] a)
    {
        __Array aItems = this.GetSelectedDBRecords();
        for (int i = 0; i < aItems.Length; i++)
        {
            var oOccurrence = (TenderOccurrence)__Usual.ToObject(aItems[i]);
            int nHlp = oOccurrence.QuantityOption;
            oOccurrence.QuantityOption = oOccurrence.Quantity;
            oOccurrence.Quantity = nHlp;
            if (oOccurrence.Save())
            {
                this._UpdateItem(oOccurrence, new __Symbol("Update"));
            }
        }
    }
}
