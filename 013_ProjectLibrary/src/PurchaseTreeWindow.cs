using Torvoza.Galtenix.Classes;

/// <summary>
/// The tree of purchase levels (tender groups and their folders) that the purchase view and the
/// tender-group dialogs show; it draws and edits them as any level item tree.
/// </summary>
public class PurchaseTreeWindow : LevelItemTreeWindow
{
	public PurchaseTreeWindow()
	{
	}

	public PurchaseTreeWindow(object oOwner, Project oProject)
		: base(oOwner, oProject)
	{
	}
}
