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

	/// <summary>
	/// PurchaseTreeWindow(oOwner, oProject): its context menu is a DynamicMenu, which MenuInit fills
	/// from the selected item's ContextMenuAIDs.
	/// </summary>
	public PurchaseTreeWindow(object oOwner, Project oProject)
		: base(oOwner, oProject)
	{
		oTreeView.ContextMenu = new DynamicMenu(oProject, 4);
	}

	/// <summary>
	/// The menu items 1139, 1141 and 1189 add the selected item's child of type 1, 2 and 4 (Add):
	/// a tender group's tender, tender group and subgroup, the purchase root's tender group, an
	/// agreement's addition order (1) and order (any other type).
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void NewTenderOrAdditionOrder(params XSharp.__Usual[] args)
	{
		this.Add(1);
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void NewTenderGroupOrOrder(params XSharp.__Usual[] args)
	{
		this.Add(2);
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void NewSubGroup(params XSharp.__Usual[] args)
	{
		this.Add(4);
	}

	/// <summary>
	/// Builds the purchase tree of the project under the purchase root item: tender groups, their
	/// tenders, each tender's offers and agreements, and each agreement's orders and addition
	/// orders. Parents are read before their children.
	/// </summary>
	public virtual void BuildPurchaseTree()
	{
		aBuildFactories = new XSharp.__Array(new XSharp.__Usual[] {
			new XSharp.__Usual(new TenderGroupLevelItemFactory()),
			new XSharp.__Usual(new TenderLevelItemFactory()),
			new XSharp.__Usual(new OfferLevelItemFactory()),
			new XSharp.__Usual(new AgreementLevelItemFactory()),
			new XSharp.__Usual(new OrderLevelItemFactory()),
			new XSharp.__Usual(new AdditionOrderLevelItemFactory()) });
		oTopLevelItem = new PurchaseItem(0, oProject.Name, oProject);
		BuildTreeView();
	}
}
