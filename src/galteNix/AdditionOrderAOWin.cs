/*
 * Lists an addition order's articles and lets the user add an occurrence for one of them.
 * AddOccurrence stops with a message if the order is locked. Otherwise it takes the offered
 * article of the selected accumulated occurrence, if there is one, and opens
 * NewAdditionOrderOccurrenceDialog. It refreshes the list only when that dialog returns 1.
 */
using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;

public class AdditionOrderAOWin : OrderAOWin
{
	public AdditionOrderAOWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
		: base(oOwner, oProject, oListType)
	{
		oListView.ContextMenu = new __Usual(new ContextMenu(new __Array(new __Usual[] { 1206, 1151 }), oProject, 4, 1));
	}

	public virtual void AddOccurrence(params __Usual[] _args)
	{
		AdditionOrder oAO;
		OfferedArticle oOA;
		AdditionOrderOccurrenceAccumulated oOccurrence;
		NewAdditionOrderOccurrenceDialog oNAOOCD;

		if (((AdditionOrder)oItem).Locked)
		{
			Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_ORDER_IS_LOCKED"), Language.GetLang("LANG_ORDER_IS_LOCKED_DESC"), this);
			return;
		}

		oAO = (AdditionOrder)oItem;
		oOA = null;

		// With no row selected, oOA stays null and the dialog opens with no article chosen.
		oOccurrence = (AdditionOrderOccurrenceAccumulated)this.GetSelectedDBRecord();
		if (oOccurrence != null)
		{
			oOA = oOccurrence.OfferedArticle;
		}

		oNAOOCD = new NewAdditionOrderOccurrenceDialog(new __Usual(this), new __Usual(oProject), new __Usual(oAO), new __Usual(oOA));

		oNAOOCD.Show(3);

		if (oNAOOCD.Result == 1)
		{
			this.Refresh();
		}
	}
}
