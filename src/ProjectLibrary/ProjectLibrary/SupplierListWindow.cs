/*
 * Lists the suppliers whose name holds the text in the owning view's search box, in Name and OrgNo
 * columns. Each refresh asks the project for suppliers matching that text. A change of selection
 * sends the chosen supplier to the owner's h._load method, which fills the detail pane. F3 moves
 * focus back to the search box.
 */
using System.Windows.Forms;
using XSharp;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes


    public class SupplierListWindow : DBRecordListWindow
{
    private const int VK_F3 = 0x72;

    /// <summary>
    /// Kept as the concrete view type because refreshing and the F3 key both need its oSLE search
    /// box.
    /// </summary>
    protected SupplierViewWindow oViewWindow;

    /// <summary>SupplierListWindow(oViewWindow, oProject): the suppliers whose name holds the view's search text.</summary>
    public SupplierListWindow(SupplierViewWindow oViewWindow, Project oProject) : base(oViewWindow, oProject)
    {
        this.oViewWindow = oViewWindow;
        // The field, name and width arrays are parallel, so each index describes one column;
        // change all three together.
        this.ListViewColumFields = new __Array(new __Usual[] { "Name", "OrgNo" });
        this.ListViewColumNames = new __Array(new __Usual[] { Languages.Language.GetLang("LANG_NAME"), Languages.Language.GetLang("LANG_ORG_NO") });
        this.ListViewColumWidth = new __Array(new __Usual[] { 30, 12 });
        BuildListView();
    }

    public override void Delete(params __Usual[] args)
    {
        // Deletion goes ahead only when at least one of the two rights values is below 3;
        // otherwise the call does nothing.
        if ((int)oProject.User.TenderRights < 3 || (int)oProject.User.TdbRights < 3)
        {
            base.Delete();
            // Once the last row is gone, h._load is sent with no argument so the owner's detail
            // pane no longer shows a deleted supplier.
            if (Empty)
                XSharp.RT.Functions.Send(Owner, h._load);
        }
    }

    public override __Usual ListViewSelectionChanged(params __Usual[] args)
    {
        if (XSharp.RT.Functions.IsMethod(__Usual.ToObject(Owner), (string)h._load))
        {
            var oSupplier = (Supplier)GetSelectedDBRecord();
            // A selection that leaves nothing chosen in a non-empty list sends nothing. An empty
            // list sends the empty value, so the detail pane is cleared.
            if (!XSharp.RT.Functions.Empty(oSupplier) || Empty)
                XSharp.RT.Functions.Send(Owner, h._load, oSupplier);
        }
        return __Usual._NIL;
    }

    public override void OnKeyDown(params __Usual[] args)
    {
        // Missing arguments default to NIL, so a call with fewer than two arguments still reaches
        // the base handler.
        var oControl = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        var wKeyCode = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;
        base.OnKeyDown(oControl, wKeyCode);
        // This key matches the search box's cue banner, which the view sets to the F3 hint.
        if (wKeyCode == VK_F3)
            oViewWindow.oSLE.SetFocus();
    }

    public override void RefreshListView(params __Usual[] args)
    {
        aItems = oProject.GetAllSuppliers((string)oViewWindow.oSLE.TextValue);
        base.RefreshListView();
    }
}
