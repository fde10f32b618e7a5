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
}
