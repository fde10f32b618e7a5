using XSharp;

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
			AddAction(new Action(1076, 0, 0, "", nRead, 4, _Label("OPENROOMARTICLEQUANTITYWINDOW", "LANG_EQUIPMENT_IN_ROOM")));
			AddAction(new Action(1142, 0, 0, "", nRead, 4, _Label("SHOWLOG", "LANG_SHOW_LOG")));
			AddAction(new Action(1151, 0, 0, "", nWrite, 4, _Label("DELETE", "LANG_DELETE")));
			AddAction(new Action(1202, 0, 0, "", nRead, 4, _Label("PROPERTIESMENUCOMMAND", "LANG_PROPERTIES")));
			AddAction(new Action(1203, 0, 0, "", nWrite, 4, _Label("CHANGEROOMPLACEMENT", "LANG_CHOOSE_ROOM_FOR_NEW_PLACEMENT")));
			AddAction(new Action(1206, 0, 0, "", nWrite, 4, _Label("ADDOCCURRENCE", "LANG_NEW_PLACEMENT")));
			AddAction(new Action(1238, 0, 0, "", nRead, 4, _Label("OPENPURCHASESUMMARYOCCURRENCEWINDOW", "LANG_PURCHASE")));
			AddAction(new Action(1246, 0, 0, "", nRead, 4, _Label("DOOPENMENUCOMMAND", "LANG_EDIT")));

			// The article lists of a purchase level: the tender group's (TenderGroupAOWin), the
			// offer's (OfferedArticleListWindow), the agreement's (AgreementArticleAggregatedOccurrenceWindow)
			// and the order's (OrderAOWin); the add items each fetch from the stage before.
			AddAction(new Action(1069, 0, 0, "", nRead, 3, _Label("ARTICLEMENUOPENARTICLE", "LANG_OPEN_ARTICLE")));
			AddAction(new Action(1197, 0, 0, "", nWrite, 4, _Label("ADDALTERNATIVEOFFEREDARTICLE", "LANG_ALTERNATIVE_TO")));
			AddAction(new Action(1198, 0, 0, "", nRead, 4, _Label("OPENTENDERARTICLE", "LANG_TENDER_ARTICLE")));
			AddAction(new Action(1204, 0, 0, "", nWrite, 4, _Label("ADDMENUCOMMAND", "LANG_ADD")));
			AddAction(new Action(1205, 0, 0, "", nWrite, 4, _Label("ADDMENUCOMMAND", "LANG_ADD")));
			AddAction(new Action(1208, 0, 0, "", nWrite, 4, _Label("ADDMENUCOMMAND", "LANG_ADD")));
			AddAction(new Action(1266, 0, 0, "", nWrite, 4, _Label("IMPORTOFFEREDARTICLESFROMEXCEL", "LANG_IMPORT_FROM_EXCEL")));
			AddAction(new Action(1283, 0, 0, "", nRead, 4, _Label("OPENOFFEREDARTICLESPESIFICATION", "LANG_SPESIFICATION")));
			AddAction(new Action(1284, 0, 0, "", nRead, 4, _Label("DOOPENMENUCOMMAND", "LANG_OPEN_OFFERED_ARTICLE")));

			// The choosers' check lists (TenderChooseAOWin, AgreementChooseOIRWin), as 021's list windows label them.
			AddAction(new Action(1241, 0, 0, "", 888, 888, _Label("SELECTALL", "LANG_SELECT_ALL")));
			AddAction(new Action(1242, 0, 0, "", 888, 888, _Label("DESELECTALL", "LANG_DESELECT_ALL")));

			// The consignation view's article list (ConsignationArticleWindow) and equipment list
			// (ConsignationEquipmentWindow).
			AddAction(new Action(1334, 0, 0, "", nRead, 7, _Label("OPENOFFEREDARTICLESPESIFICATION", "LANG_SPESIFICATION")));
			AddAction(new Action(1335, 0, 0, "", nWrite, 7, _Label("NEWPARTOF", "LANG_SUB_COMPONENT_OF")));
			AddAction(new Action(3001, 0, 0, "", nWrite, 7, _Label("CHANGEQUANTITY", "LANG_CHANGE_CONSIGNATION_QUANTITY")));
			AddAction(new Action(3002, 0, 0, "", nRead, 7, _Label("DOOPENMENUCOMMAND", "LANG_EDIT")));
			AddAction(new Action(3003, 0, 0, "", nRead, 7, _Label("PRINTLABEL", "LANG_LABEL")));
		}

		/// <summary>The label of an action: the window method's symbol, captioned by the text of the language key.</summary>
		private static __Usual _Label(string cMethod, string cLangKey)
		{
			string cCaption = Languages.Language.GetLang(cLangKey);
			return new __Usual(new VO.HyperLabel(new __Symbol(cMethod), cCaption, cCaption, cCaption));
		}
	}
}
