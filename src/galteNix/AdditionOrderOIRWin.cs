/*
 * Lists the room placements of an addition order's article and adds occurrences for the offered
 * article held in oItem, through the same dialog the article list uses. After a successful add it
 * refreshes itself and asks its owner to RELOAD, if the owner has that method.
 */
using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;

public class AdditionOrderOIRWin : OrderOIRWin
{
	public AdditionOrderOIRWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
		: base(oOwner, oProject, oListType)
	{
		ContextMenu oContextMenu = new ContextMenu(new __Array(new __Usual[] { 1246, 1151, 1203, 1206, 1238, 1142 }), new __Usual(this.oProject), 4, 1);
		oContextMenu.SetDefault(1246u);
		oListView.ContextMenu = new __Usual(oContextMenu);
	}

	public virtual void AddOccurrence(params __Usual[] _args)
	{
		OfferedArticle oOA;
		NewAdditionOrderOccurrenceDialog oNAOOCD;

		if (oOrder.Locked)
		{
			Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_ORDER_IS_LOCKED"), Language.GetLang("LANG_ORDER_IS_LOCKED_DESC"), this);
			return;
		}

		oOA = (OfferedArticle)oItem;

		oNAOOCD = new NewAdditionOrderOccurrenceDialog(new __Usual(this), new __Usual(oProject), new __Usual(oOrder), new __Usual(oOA));

		oNAOOCD.Show(3);

		if (oNAOOCD.Result == 1)
		{
			this.Refresh();

			// The owner is checked by method name at runtime, so an owner without RELOAD is
			// skipped instead of raising an error.
			if (XSharp.RT.Functions.IsMethod(__Usual.ToObject(this.Owner), "RELOAD"))
			{
				XSharp.RT.Functions.Send(this.Owner, new __Symbol("RELOAD"));
			}
		}
	}

	public override __Usual MenuInit(params __Usual[] _args)
	{
		_Menu oM;
		__Usual oMenuInitEvent = (_args != null && _args.Length >= 1) ? _args[0] : __Usual._NIL;

		// The base menu setup runs first, so the EnableItem call below has the last word on item
		// 1206.
		base.MenuInit(oMenuInitEvent);

		// With no event argument, the menu is left as the base set it.
		if (!XSharp.RT.Functions.Empty(oMenuInitEvent))
		{
			oM = (_Menu)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"));
			if (oM != null)
			{
				oM.EnableItem(1206);
			}
		}

		return __Usual._NIL;
	}

	public override bool ValidataData(__Array aRes)
	{
		// Record has already been checked/updated
		return true;
	}
}
