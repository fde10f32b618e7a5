using Torvoza.Galtenix.Dal;

using Languages;
using Torvoza.Galtenix.Classes;

/// <summary>
/// Lets the in-room window reach this window through OccurrenceInItemWin.
/// </summary>
public class PurchaseArticleOccurrenceWindow : PurchaseOccurrenceWindow
{
    protected DBRecord oLastChangedItem;
    protected PurchaseOccurrenceInRoomWindow oOccurrenceInItemWin;
    public virtual PurchaseOccurrenceInRoomWindow OccurrenceInItemWin { set { oOccurrenceInItemWin = value; } }

    /// <summary>
    /// The article (aggregated) list of a purchase level, under the header cListHeader; the
    /// subclasses set their columns and build the list view.
    /// </summary>
    public PurchaseArticleOccurrenceWindow(XSharp.__Usual oOwner, XSharp.__Usual oProject, XSharp.__Usual cListHeader, XSharp.__Usual lAggregated, Domain.EquipmentListType oListType)
        : base(XSharp.__Usual.ToObject(oOwner), (Project)XSharp.__Usual.ToObject(oProject), cListHeader.IsString ? (string)cListHeader : null)
    {
    }

    /// <summary>
    /// The chosen article goes to the owner's AggregatedOccurrenceChanged (the split window fills its
    /// placements pane); choosing the same one again sends nothing, an emptied list sends NIL.
    /// </summary>
    public override XSharp.__Usual ListViewSelectionChanged(params XSharp.__Usual[] args)
    {
        DBRecord oNow = this.GetSelectedDBRecord();
        if ((object)(this.oLastChangedItem) == (object)(oNow))
        {
            return XSharp.__Usual._NIL;
        }
        if (!XSharp.RT.Functions.Empty((XSharp.__Usual)oNow) || (this.oListView.ItemCount == 0))
        {
            this.oLastChangedItem = oNow;
            if (XSharp.RT.Functions.IsMethod(XSharp.__Usual.ToObject(this.Owner), "AGGREGATEDOCCURRENCECHANGED"))
            {
                Library_XSharp.Functions.ShowWaitCursor();
                XSharp.RT.Functions.Send(this.Owner, (XSharp.__Usual)"AggregatedOccurrenceChanged", (XSharp.__Usual)oNow);
                Library_XSharp.Functions.ShowNormalCursor();
            }
        }
        return XSharp.__Usual._NIL;
    }
}
