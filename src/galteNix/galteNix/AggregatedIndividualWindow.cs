/*
 * A list window of accumulated purchase occurrences whose context menu lets the user generate or
 * remove individuals for one selected row. The constructor adds both menu items and keeps their
 * ids. MenuInit then enables or disables those ids by selection count. Each action asks a yes/no
 * question, calls the selected record's offered article with the window's item, and refreshes the
 * list.
 */
namespace galteNix
{
	using System.Collections.Generic;
	using XSharp;
	using VO;
	using Torvoza.Galtenix.Classes;
	using Domain;
	using Infrastructure;
	using Languages;

	public class AggregatedIndividualWindow : PurchaseArticleOccurrenceWindow
	{
		/// <summary>
		/// Menu item ids returned by AddItem, stored so MenuInit can toggle the same items each
		/// time the menu opens.
		/// </summary>
		protected int nGenerateMenuId;
		protected int nRemoveMenuId;

		public AggregatedIndividualWindow(__Usual oOwner, __Usual oProject, EquipmentListType oListType)
			: base(oOwner, oProject, "", true, oListType)
		{
			ContextMenu oMenu = new ContextMenu(new __Array(new __Usual[0]), new __Usual(this.oProject), 4, (int)iMenuType.List);
			nGenerateMenuId = oMenu.AddItem(Language.GetLang("LANG_GENERATE_INDIVIDUALS"), f._generateindividuals, 1, false);
			nRemoveMenuId = oMenu.AddItem(Language.GetLang("LANG_REMOVE_INDIVIDUALS"), f._removeindividuals, 1, false);
			// The menu is attached only after both items are added, so the stored ids refer to
			// items on the attached menu.
			this.oListView.ContextMenu = new __Usual(oMenu);
		}

		/// <summary>
		/// Empty override, so a delete request on this window does nothing.
		/// </summary>
		public override void Delete(params __Usual[] a)
		{
		}

		public virtual void GenerateIndividuals(params __Usual[] a)
		{
			// A null selection short-circuits the condition, so no confirmation box is shown and
			// nothing changes.
			PurchaseOccurrenceAccumulated oSelected = (PurchaseOccurrenceAccumulated)this.GetSelectedDBRecord();
			if (oSelected != null && Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_INDIVIDUAL"), Language.GetLang("LANG_GENERATE_INDIVIDUAL"), this))
			{
				((OfferedArticle)oSelected.Item).CreateIndividuals((LevelItem)this.oItem);
				Refresh();
			}
		}

		/// <summary>
		/// Every record gets overlay index 0.
		/// </summary>
		public override int GetOverlayImageIndex(DBRecord oItem)
		{
			return 0;
		}

		public override __Usual MenuInit(params __Usual[] a)
		{
			// The event comes as the first argument; with no arguments NIL is used, Empty treats
			// it as empty, and the menu is left as it is.
			__Usual oMenuInitEvent = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
			if (!XSharp.RT.Functions.Empty(oMenuInitEvent))
			{
				_Menu oMenu = (_Menu)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"));
				if (oMenu != null)
				{
					// Both actions work on GetSelectedDBRecord, so with 0 or 2 selected rows both
					// items are disabled.
					if (this.SelectedCount == 1)
					{
						oMenu.EnableItem(this.nGenerateMenuId);
						oMenu.EnableItem(this.nRemoveMenuId);
					}
					else
					{
						oMenu.DisableItem(this.nGenerateMenuId);
						oMenu.DisableItem(this.nRemoveMenuId);
					}
				}
			}
			return __Usual._NIL;
		}

		public virtual void RemoveIndividuals(params __Usual[] a)
		{
			PurchaseOccurrenceAccumulated oSelected = (PurchaseOccurrenceAccumulated)this.GetSelectedDBRecord();
			if (oSelected != null && Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_INDIVIDUAL"), Language.GetLang("LANG_REMOVE_INDIVIDUAL"), this))
			{
				((OfferedArticle)oSelected.Item).RemoveIndividuals((LevelItem)this.oItem);
				Refresh();
			}
		}
	}
}
