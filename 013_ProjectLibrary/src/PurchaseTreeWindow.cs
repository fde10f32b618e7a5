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

	/// <summary>
	/// Builds the purchase tree of the project under the purchase root item: tender groups, their
	/// tenders, each tender's offers and agreements, and each agreement's orders and addition
	/// orders. Parents are read before their children.
	/// </summary>
	public virtual void BuildPurchaseTree()
	{
		aBuildFactories = new XSharp.__Array(new XSharp.__Usual[] {
			new XSharp.__Usual((object)new TenderGroupLevelItemFactory()),
			new XSharp.__Usual((object)new TenderLevelItemFactory()),
			new XSharp.__Usual((object)new OfferLevelItemFactory()),
			new XSharp.__Usual((object)new AgreementLevelItemFactory()),
			new XSharp.__Usual((object)new OrderLevelItemFactory()),
			new XSharp.__Usual((object)new AdditionOrderLevelItemFactory()) });
		oTopLevelItem = new PurchaseItem(0, oProject.Name, oProject);
		BuildTreeView();
	}
}
