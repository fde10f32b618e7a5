using Torvoza.Galtenix.Classes;

/// <summary>
/// The purchase view's tab window of the purchase root item (and of any item no other tab
/// window takes); it shows the item's heading and has no pages of its own.
/// </summary>
public class TopPurchaseTabWindow : PurchaseTabWindow
{
    public TopPurchaseTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }
}
