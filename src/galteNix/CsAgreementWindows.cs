/*
 * Provides the windows and dialogs for placing an agreement's offered articles in rooms, and a
 * window that shows an agreement's supplier. AgreementOIRWin lists the agreement occurrences of
 * one offered article and edits them through menu commands. Adding, moving, deleting and editing
 * first check the agreement's Locked flag, so its Agreement setter must run before any of them.
 * Adding goes through NewAgreementOccurrenceDialog, which creates and saves an occurrence and ends
 * with result 1; the window then refreshes and asks its owner to reload.
 * NewAdditionOrderOccurrenceDialog follows the same pattern for addition orders, with a quantity
 * field only.
 */
using XSharp;
using NewPurchaseOccurrenceDialog = Library.NewPurchaseOccurrenceDialog;
using XSharp.Internal;
using VO;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Languages;
using Domain;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using Room = Torvoza.Galtenix.Classes.Room;

/// <summary>
/// List window over the rooms of one offered article, restricted to the occurrences of the
/// agreement held in oAgreement.
/// </summary>
public class AgreementOIRWin : PurchaseOccurrenceInRoomWindow
{
	private const int SHOW_MODAL = 3;
	/// <summary>
	/// These IDs build the context menu in the constructor and are enabled or disabled in MenuInit,
	/// so both places must use the same values.
	/// </summary>
	private const int MenuIdEquipmentInRoom = 1076;
	private const int MenuIdNewPlacement = 1206;
	private const int MenuIdDelete = 1151;
	private const int MenuIdProperties = 1202;
	private const int MenuIdChangeRoomPlacement = 1203;

	/// <summary>
	/// Stays null until the Agreement setter runs, and every locked check dereferences it.
	/// </summary>
	protected Agreement oAgreement;

	/// <summary>
	/// AgreementOIRWin(oOwner, oProject, oListType): the rooms an offered article of the agreement
	/// is placed in, with the quantity bought and the quantity held as an option in each room.
	/// </summary>
	public AgreementOIRWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
		: base(oOwner, oProject, oListType)
	{
		var symRoom = new __Symbol("ROOM");
		// The four column arrays run in parallel with six entries each and must be set before
		// BuildListView. The first two columns are given as arrays that pair the ROOM symbol with
		// a field name; the others are plain field names.
		aListViewColumFields = new __Array(new __Usual[] {
			new __Array(new __Usual[] { 2, symRoom, "RoomFunctionNumber" }), new __Array(new __Usual[] { 2, symRoom, "Name" }),
			"EquipmentListName", "Quantity", "QuantityOption", "Owner" });
		aListViewColumNames = new __Array(new __Usual[] {
			Language.GetLang("LANG_ROOM_FUNC_NO") + ":", Language.GetLang("LANG_NAME") + ":", Language.GetLang("LANG_EQUIPMENT_LIST") + ":",
			Language.GetLang("LANG_QUANTITY") + ":", Language.GetLang("LANG_QUANTITY_OPTION") + ":", Language.GetLang("LANG_OWNER") + ":" });
		aListViewColumWidth = new __Array(new __Usual[] { 10, 20, 12, 9, 9, 8 });
		aListViewColumType = new __Array(new __Usual[] { "", "", "", "I", "I", "" });
		BuildListView();
		// The menu lists the same IDs that MenuInit enables and disables each time the menu opens.
		oListView.ContextMenu = new ContextMenu(new __Array(new __Usual[] { MenuIdNewPlacement, MenuIdDelete, MenuIdEquipmentInRoom, -1, MenuIdProperties, MenuIdChangeRoomPlacement }), oProject, 4, 1);
	}

	public virtual Agreement Agreement
	{
		set
		{
			oAgreement = value;
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void AddOccurrence(params __Usual[] args)
	{
		if (oAgreement.Locked)
		{
			InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
			return;
		}
		NewAgreementOccurrenceDialog oNewOAWin;
		OfferedArticle oItem;
		// The article comes from the base window's current item, not from the selection.
		oItem = (OfferedArticle)this.oItem;
		oNewOAWin = new NewAgreementOccurrenceDialog(this, oProject, oAgreement, oItem);
		oNewOAWin.Show(SHOW_MODAL);
		// Result 1 is set by EndDialog(1) in the dialog's Ok, after the occurrence has been saved.
		if (oNewOAWin.Result == 1)
		{
			this.Refresh();
			// The owner is asked to reload only if it has a _RELOAD method, so other owners are
			// left alone.
			if (IsMethod(__Usual.ToObject(this.Owner), "_RELOAD"))
			{
				Send(this.Owner, new __Symbol("_RELOAD"));
			}
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void ChangeRoomPlacement(params __Usual[] args)
	{
		if (oAgreement.Locked)
		{
			InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
			return;
		}
		AgreementOccurrence oRAO;
		RoomChooseDialog oRoomDialog;

		oRAO = (AgreementOccurrence)this.GetSelectedDBRecord();
		if (Empty(oRAO))
		{
			return;
		}

		// The SQL filter offers only rooms that have a row in room_equipment_type.
		oRoomDialog = new RoomChooseDialog((Window)__Usual.ToObject(this.Owner), oProject, false, "r.id IN (SELECT room_id FROM room_equipment_type)", false);
		oRoomDialog.Caption = Language.GetLang("LANG_CHOOSE_ROOM_FOR_NEW_PLACEMENT");
		// The normal cursor shows while the modal chooser is open and the wait cursor while
		// saving; the normal cursor is restored after every path that reaches the dialog.
		ShowNormalCursor();
		oRoomDialog.Show(SHOW_MODAL);
		ShowWaitCursor();
		if (oRoomDialog.Result == 1)
		{
			Room oRoom;
			oRoom = (Room)oRoomDialog.ChoosenItem;
			if (!Empty(oRoom))
			{
				if (YesNoBox("", Language.GetLang("LANG_CONFIRM_MOVE_ROOM_OCCURRENCE") + oRoom.RoomFunctionNumber + "\r\n\r\n" +
					Language.GetLang("LANG_CONFIRM_CONTINUE"), this))
				{
					// Only the room changes; the quantity, option and owner stay as they were.
					oRAO.RoomId = oRoom.ID;
					oRAO.Save();
					this.Refresh();
				}
			}
		}
		ShowNormalCursor();
	}

	[ClipperCallingConvention(new string[] { })]
	public override void Delete(params __Usual[] args)
	{
		if (oAgreement.Locked)
		{
			InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
			return;
		}
		// The base delete runs only when the agreement is unlocked.
		base.Delete();
	}

	/// <summary>
	/// Opening by double click shows the edit dialog only for users whose tender rights equal
	/// PermissionLevel.Write (the ordinary editing user); other users get no action.
	/// </summary>
	public override void DoOpen(DBRecord oItem)
	{
		if (oProject.User.TenderRights == PermissionLevel.Write)
		{
			this.Properties(oItem);
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void DoOpenMenuCommand(params __Usual[] args)
	{
		// This calls the base DoOpen directly, so the rights check in the override above does not
		// apply to the menu command.
		base.DoOpen(null);
	}

	public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
	{
		// For any other item type it writes a console message and returns an empty array, so the
		// list shows nothing.
		if (!IsInstanceOf(oItem, "OFFEREDARTICLE"))
		{
			QOut("AgreementArticleAggregatedOccurrenceWindow:GetOccurrenceObjectsFromItem() item is not a OfferedArticle");
			QOut(oItem);
			return new __Array(new __Usual[0]);
		}
		// The occurrences are limited to this agreement's ID.
		return ((OfferedArticle)oItem).AgreementOccurrences(oAgreement.ID);
	}

	[ClipperCallingConvention(new string[] { "oEvent" })]
	public override __Usual MenuCommand(params __Usual[] args)
	{
		__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		HyperLabelWithCargo oHLS;
		// The alternative-menu items are labelled OAALTERNATIVES, and each carries the alternative
		// OfferedArticle in its Cargo.
		if (IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(oEvent), "HyperLabel")), "NameSym") == new __Symbol("OAALTERNATIVES"))
		{
			ShowWaitCursor();
			oHLS = (HyperLabelWithCargo)__Usual.ToObject(IVarGet(__Usual.ToObject(oEvent), "HyperLabel"));
			__Array aSel = this.GetSelectedDBRecords();
			// The loop index is 1-based for ALen while the array access is 0-based. Each selected
			// occurrence is pointed at the alternative article and saved one at a time.
			for (int i = 1; i <= ALen(aSel); i++)
			{
				AgreementOccurrence oAO = (AgreementOccurrence)__Usual.ToObject(aSel[i - 1]);
				oAO.OfferedArticle = (OfferedArticle)__Usual.ToObject(oHLS.Cargo);
				oAO.Save();
			}
			// The article window is refreshed, not this one.
			oArticleWin.Refresh();
			ShowNormalCursor();
		}
		// The base MenuCommand still runs for every event, alternative commands included.
		return base.MenuCommand(oEvent);
	}

	[ClipperCallingConvention(new string[] { "oMenuInitEvent" })]
	public override __Usual MenuInit(params __Usual[] args)
	{
		__Usual oMenuInitEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		_Menu oMenu;

		if (!Empty(oMenuInitEvent))
		{
			oMenu = (_Menu)__Usual.ToObject(IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"));
			// The equipment-in-room item is enabled only for a purchase placement that has a list
			// type.
			if (IsInstanceOfUsual(this.GetSelectedDBRecord(), "PURCHASEOCCURRENCE"))
			{
				if (Empty(((PurchaseOccurrence)this.GetSelectedDBRecord()).ListType))
				{
					oMenu.DisableItem(MenuIdEquipmentInRoom);
				}
				else
				{
					oMenu.EnableItem(MenuIdEquipmentInRoom);
				}
			}
			// Example: with 0 selected, Delete, Properties and Change room are disabled; with 1
			// selected, all are enabled; with 3 selected, only Delete is enabled.
			if (!Empty(oMenu))
			{
				oMenu.EnableItem(MenuIdNewPlacement);
				if (this.SelectedCount == 0)
				{
					oMenu.DisableItem(MenuIdDelete);
				}
				else
				{
					oMenu.EnableItem(MenuIdDelete);
				}
				if (this.SelectedCount == 1)
				{
					oMenu.EnableItem(MenuIdProperties);
					oMenu.EnableItem(MenuIdChangeRoomPlacement);
				}
				else
				{
					oMenu.DisableItem(MenuIdProperties);
					oMenu.DisableItem(MenuIdChangeRoomPlacement);
				}
				// The alternative menu is rebuilt each time it opens, from the selected
				// occurrence's article.
				if (IsInstanceOf(oMenu, "AGREEMENTOIRALTERNATIVEMENU"))
				{
					AgreementOccurrence oAORAO;
					AgreementOIRAlternativeMenu oAlternativeMenu;

					oAORAO = (AgreementOccurrence)this.GetSelectedDBRecord();
					if (!Empty(oAORAO))
					{
						oAlternativeMenu = (AgreementOIRAlternativeMenu)oMenu;
						// generates the alternative menu
						ShowWaitCursor();
						oAlternativeMenu.RebuildFromArray((OfferedArticle)oAORAO.Item);
						ShowNormalCursor();
					}
				}
			}
		}
		return __Usual._NIL;
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void PropertiesMenuCommand(params __Usual[] args)
	{
		this.Properties(null);
	}

	public override DBRecord Properties(DBRecord oItem)
	{
		if (oAgreement.Locked)
		{
			InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
			return null;
		}
		AgreementOccurrence oAO;

		// The oItem argument is ignored; the record edited is always the current selection.
		oAO = (AgreementOccurrence)this.GetSelectedDBRecord();
		if (Empty(oAO))
		{
			return null;
		}

		DynamicGUIDrawer oDialogGUIDrawer;
		DynamicGUIDialog oDialog;
		GUIElement oGE;

		__Array aValues;

		// The dialog reopens after each rejected input. Its defaults are read again from oAO's
		// stored values, not from the rejected input.
		bool lReopen = true;

		while (lReopen)
		{
			oDialogGUIDrawer = new DynamicGUIDrawer();
			oGE = new GUIElementNumeric(9, 0);
			oGE.DefaultVal = oAO.Quantity;
			oDialogGUIDrawer.Add(Language.GetLang("LANG_QUANTITY"), oGE);

			oGE = new GUIElementNumeric(9, 0);
			oGE.DefaultVal = oAO.QuantityOption;
			oDialogGUIDrawer.Add(Language.GetLang("LANG_QUANTITY_OPTION"), oGE);

			oGE = new GUIElementComboBox(oProject.ArticleOwner, 5);
			oGE.DefaultVal = oAO.Owner;
			oDialogGUIDrawer.Add(Language.GetLang("LANG_OWNER"), oGE);

			oDialog = new DynamicGUIDialog(this, 1, Language.GetLang("LANG_EDIT"), oDialogGUIDrawer);
			oDialog.Show();
			if (oDialog.Result == 1)
			{
				// The indices follow the order of the Add calls: 0 is quantity, 1 is option and 2
				// is owner.
				aValues = oDialog.Values;
				// At most one of the two may be positive and neither may be negative. For example,
				// 5 and 0 or 0 and 0 are saved, 5 and 2 is rejected, and -1 and 0 is rejected.
				if (aValues[0] > 0 && aValues[1] > 0)
				{
					InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_ERROR_QUANTITY_AND_QUANTITY_OPTION_BOTH_WITH_VALUE"), this);
				}
				else if (aValues[0] < 0 || aValues[1] < 0)
				{
					InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_ERROR_QUANTITY_MUST_BE_POSITIVE"), this);
				}
				else
				{
					oAO.Quantity = (int)aValues[0];
					oAO.QuantityOption = (int)aValues[1];
					oAO.Owner = (string)aValues[2];
					oAO.Save();
					// Only this row of the list is updated; there is no full refresh.
					base._UpdateItem(oAO, new __Symbol("_UPDATE"));
					lReopen = false;
				}
			}
			else
			{
				lReopen = false;
			}
		}

		// Returns null only when locked or nothing is selected; after a cancel it returns the
		// unchanged occurrence.
		return oAO;
	}
}

/// <summary>
/// Shows an agreement's supplier, with the contact taken from the agreement's offer.
/// </summary>
public class AgreementSupplierWindow : AbstractSupplierWindow
{
	public override bool Load(DBRecord oItem, bool lForce)
	{
		Agreement oAgreement;

		oAgreement = (Agreement)oItem;
		// MakeValid is called on the offer before its TenderContact is read.
		oAgreement.Offer.MakeValid();
		oContactContainer.Item = oAgreement.Offer.TenderContact;

		bool lSuccess;

		// The base window loads the supplier record, not the agreement.
		lSuccess = base.Load(oAgreement.Supplier, lForce);

		// This is set after the base call, so whatever base.Load stored, the window's item ends up
		// being the agreement.
		this.oItem = oItem;

		return lSuccess;
	}
}

public class NewAdditionOrderOccurrenceDialog : NewPurchaseOccurrenceDialog
{
	public NewAdditionOrderOccurrenceDialog(__Usual oOwner, __Usual oProject, __Usual oAdditionOrder, __Usual oOfferedArticle)
		: base(oOwner, oProject, oAdditionOrder, oOfferedArticle)
	{
	}

	public override Offer Offer
	{
		get
		{
			// The offer is reached through the addition order's agreement.
			return ((AdditionOrder)oItem).Agreement.Offer;
		}
	}

	/// <summary>
	/// Only a quantity field is added; addition orders have no option quantity.
	/// </summary>
	public override void AddQuantityElements(DynamicGUIDrawer oDrawer)
	{
		oGEQuantity = new GUIElementNumeric(9, 0);
		oDrawer.Add(Language.GetLang("LANG_QUANTITY") + ":", oGEQuantity);
	}

	/// <summary>
	/// Invoked when dialog should be closed, returning ok.
	/// </summary>
	[ClipperCallingConvention(new string[] { })]
	public override void Ok(params __Usual[] args)
	{
		OfferedArticle oOA;
		AdditionOrderOccurrence oAO;
		AdditionOrder oOrder;

		if (!this.ValidateData())
		{
			return;
		}

		oOA = (OfferedArticle)oOAContainer.Item;
		oOrder = (AdditionOrder)oItem;
		// The occurrence is tied to both the order and its agreement, in the room held in nRoomId.
		oAO = oOA.CreateAdditionOrderOccurrence(oOrder.ID, oOrder.AgreementId, nRoomId);
		oAO.Quantity = (int)oGEQuantity.Value;
		oAO.Owner = (string)oGEOwner.Value;
		oAO.Save();
		oNewOccurrence = oAO;
		// Result 1 tells the caller that oNewOccurrence holds a saved occurrence.
		this.EndDialog(1);
	}
}

public class NewAgreementOccurrenceDialog : NewPurchaseOccurrenceDialog
{
	/// <summary>
	/// The option quantity field exists only in this dialog; AddQuantityElements creates it.
	/// </summary>
	protected GUIElementNumeric oGEQuantityOption;

	public NewAgreementOccurrenceDialog(__Usual oOwner, __Usual oProject, __Usual oAgreement, __Usual oOfferedArticle)
		: base(oOwner, oProject, oAgreement, oOfferedArticle)
	{
	}

	public override Offer Offer
	{
		get
		{
			return ((Agreement)oItem).Offer;
		}
	}

	public override void AddQuantityElements(DynamicGUIDrawer oDrawer)
	{
		oGEQuantity = new GUIElementNumeric(9, 0);
		oGEQuantityOption = new GUIElementNumeric(9, 0);
		oDrawer.Add(Language.GetLang("LANG_QUANTITY") + ":", oGEQuantity);
		oDrawer.Add(Language.GetLang("LANG_QUANTITY_OPTION") + ":", oGEQuantityOption);
	}

	/// <summary>
	/// Invoked when dialog should be closed, returning ok.
	/// </summary>
	[ClipperCallingConvention(new string[] { })]
	public override void Ok(params __Usual[] args)
	{
		OfferedArticle oOA;
		AgreementOccurrence oAO;
		Agreement oAgreement;

		if (!this.ValidateData())
		{
			return;
		}

		oOA = (OfferedArticle)oOAContainer.Item;
		oAgreement = (Agreement)oItem;
		// The new occurrence belongs to this agreement and the room in nRoomId.
		oAO = oOA.CreateAgreementOccurrence(oAgreement.ID, nRoomId);
		oAO.Quantity = (int)oGEQuantity.Value;
		oAO.QuantityOption = (int)oGEQuantityOption.Value;
		oAO.Owner = (string)oGEOwner.Value;
		oAO.Save();
		oNewOccurrence = oAO;
		this.EndDialog(1);
	}

	[ClipperCallingConvention(new string[] { })]
	public override bool ValidateData(params __Usual[] args)
	{
		if (!base.ValidateData())
		{
			return false;
		}

		// This is the same rule that Properties applies when editing: a quantity and an option
		// cannot both be positive, and neither may be negative.
		if (oGEQuantity.Value > 0 && oGEQuantityOption.Value > 0)
		{
			InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_ERROR_QUANTITY_AND_QUANTITY_OPTION_BOTH_WITH_VALUE"), this);
			return false;
		}
		else if (oGEQuantity.Value < 0 || oGEQuantityOption.Value < 0)
		{
			InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_ERROR_QUANTITY_MUST_BE_POSITIVE"), this);
			return false;
		}

		return true;
	}
}
