namespace Torvoza.Galtenix.Dal;

using Languages;
using Classes;

/// <summary>
/// Lets the in-room window reach this window through OccurrenceInItemWin.
/// </summary>
public class PurchaseArticleOccurrenceWindow : PurchaseOccurrenceWindow
{
    protected DBRecord oLastChangedItem;
    protected PurchaseOccurrenceInRoomWindow oOccurrenceInItemWin;
    public virtual PurchaseOccurrenceInRoomWindow OccurrenceInItemWin { set { oOccurrenceInItemWin = value; } }
}
