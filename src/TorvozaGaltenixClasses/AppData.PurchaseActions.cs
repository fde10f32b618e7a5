namespace Torvoza.Galtenix.Classes
{
	public partial class AppData
	{
		/// <summary>
		/// The menu actions of the purchase and consignation windows' context menus. Each names the
		/// method of the window the item calls (VO runs the owner window's method named by the
		/// label's symbol); the windows enable and disable them in MenuInit. Group 4 is tender, 3
		/// equipment, 7 consignation, 888 always; an item that changes data asks Write, one that
		/// shows data Read.
		/// </summary>
		protected virtual void AddPurchaseActions()
		{
			int nWrite = (int)Domain.PermissionLevel.Write;
			int nRead = (int)Domain.PermissionLevel.Read;

			// The placements in rooms (OrderOIRWin, AdditionOrderOIRWin, AgreementOIRWin,
			// TenderGroupOIRWin, ConsignationEquipmentWindow: PurchaseOccurrenceInRoomWindow), and the
			// purchase tree's items (1142 as "Log").
			_AddWindowAction(1076, "OPENROOMARTICLEQUANTITYWINDOW", "LANG_EQUIPMENT_IN_ROOM", nRead, 4);
			_AddWindowAction(1142, "SHOWLOG", "LANG_SHOW_LOG", nRead, 4);
			_AddWindowAction(1151, "DELETE", "LANG_DELETE", nWrite, 4);
			_AddWindowAction(1202, "PROPERTIESMENUCOMMAND", "LANG_PROPERTIES", nRead, 4);
			_AddWindowAction(1203, "CHANGEROOMPLACEMENT", "LANG_CHOOSE_ROOM_FOR_NEW_PLACEMENT", nWrite, 4);
			_AddWindowAction(1206, "ADDOCCURRENCE", "LANG_NEW_PLACEMENT", nWrite, 4);
			_AddWindowAction(1238, "OPENPURCHASESUMMARYOCCURRENCEWINDOW", "LANG_PURCHASE", nRead, 4);
			_AddWindowAction(1246, "DOOPENMENUCOMMAND", "LANG_EDIT", nRead, 4);

			// The article lists of a purchase level: the tender group's (TenderGroupAOWin), the
			// offer's (OfferedArticleListWindow), the agreement's (AgreementArticleAggregatedOccurrenceWindow)
			// and the order's (OrderAOWin); the add items each fetch from the stage before.
			_AddWindowAction(1069, "ARTICLEMENUOPENARTICLE", "LANG_OPEN_ARTICLE", nRead, 3);
			_AddWindowAction(1197, "ADDALTERNATIVEOFFEREDARTICLE", "LANG_ALTERNATIVE_TO", nWrite, 4);
			_AddWindowAction(1198, "OPENTENDERARTICLE", "LANG_TENDER_ARTICLE", nRead, 4);
			_AddWindowAction(1204, "ADDMENUCOMMAND", "LANG_ADD", nWrite, 4);
			_AddWindowAction(1205, "ADDMENUCOMMAND", "LANG_ADD", nWrite, 4);
			_AddWindowAction(1208, "ADDMENUCOMMAND", "LANG_ADD", nWrite, 4);
			_AddWindowAction(1266, "IMPORTOFFEREDARTICLESFROMEXCEL", "LANG_IMPORT_FROM_EXCEL", nWrite, 4);
			_AddWindowAction(1283, "OPENOFFEREDARTICLESPESIFICATION", "LANG_SPESIFICATION", nRead, 4);
			_AddWindowAction(1284, "DOOPENMENUCOMMAND", "LANG_OPEN_OFFERED_ARTICLE", nRead, 4);

			// The choosers' check lists (TenderChooseAOWin, AgreementChooseOIRWin), as 021's list windows label them.
			_AddWindowAction(1241, "SELECTALL", "LANG_SELECT_ALL", 888, 888);
			_AddWindowAction(1242, "DESELECTALL", "LANG_DESELECT_ALL", 888, 888);

			// The consignation view's article list (ConsignationArticleWindow) and equipment list
			// (ConsignationEquipmentWindow).
			_AddWindowAction(1334, "OPENOFFEREDARTICLESPESIFICATION", "LANG_SPESIFICATION", nRead, 7);
			_AddWindowAction(1335, "NEWPARTOF", "LANG_SUB_COMPONENT_OF", nWrite, 7);
			_AddWindowAction(3001, "CHANGEQUANTITY", "LANG_CHANGE_CONSIGNATION_QUANTITY", nWrite, 7);
			_AddWindowAction(3002, "DOOPENMENUCOMMAND", "LANG_EDIT", nRead, 7);
			_AddWindowAction(3003, "PRINTLABEL", "LANG_LABEL", nRead, 7);
			// The consignation view's own menu (ConsignationViewWindow): save, the equipment search, the
			// log and the view switch, which its MenuCommand runs by id after the base, so they name no
			// method (a named one would run twice).
			_AddWindowAction(1258, "", "LANG_SAVE", nWrite, 7);
			_AddWindowAction(1257, "", "LANG_SEARCH_CONSIGNATIONS_UNITS", nRead, 7);
			_AddWindowAction(3004, "", "LANG_LOG", nRead, 7);
			_AddWindowAction(1303, "", "LANG_VIEW", nRead, 7);

			// The purchase tree's items (PurchaseTreeWindow's DynamicMenu, from the selected item's
			// ContextMenuAIDs, which caption 1139, 1141 and 1189 by the item): the child of type 1,
			// 2 or 4, and delete. Adding an offer (1158) and 1159 name no method the code tells:
			// their items do nothing.
			_AddWindowAction(1139, "NEWTENDERORADDITIONORDER", "LANG_NEW", nWrite, 4);
			_AddWindowAction(1140, "DELETELEVEL", "LANG_DELETE", nWrite, 4);
			_AddWindowAction(1141, "NEWTENDERGROUPORORDER", "LANG_NEW", nWrite, 4);
			_AddWindowAction(1189, "NEWSUBGROUP", "LANG_NEW", nWrite, 4);
			_AddWindowAction(1158, "", "LANG_ADD_OFFER", nWrite, 4);
			_AddWindowAction(1159, "", "", nWrite, 4);
		}
	}
}
