using static syriVik.Functions;

namespace Torvoza.Galtenix.Classes
{
	public partial class AppData
	{
		/// <summary>
		/// The menu action table's entries for the Midafen (TDB) view window's toolbar, list and trees, and the room
		/// list window's menus. Each names the window method the item calls (VO sends a menu command
		/// to the method of the label's symbol), its caption, and the permission group and level
		/// the window passes.
		/// </summary>
		protected virtual void InitRoomListAndTdbActions()
		{
			// TdbViewWindow toolbar (permission group 6, technical database).
			_AddWindowAction(1230, "ADDCOMPONENT", "LANG_COMPONENT", 2, 6);
			_AddWindowAction(1240, "ADDSYSTEM", "LANG_SYSTEM", 2, 6);
			_AddWindowAction(1239, "SAVE", "LANG_SAVE", 2, 6);
			_AddWindowAction(1301, "OPENTDBMAINTENANCEWINDOW", "LANG_MAINTENANCE_ROUTINES", 3, 6);
			_AddWindowAction(1154, "OPENSUPPLIERWINDOW", "LANG_SUPPLIERS", 3, 6);
			_AddWindowAction(1292, "SEARCHADVANCED", "LANG_SEARCH", 3, 6);
			_AddWindowAction(1263, "CHOOSEDEFAULTCONTRACTNO", "LANG_CHOOSE_CONTRACT", 3, 6);
			_AddWindowAction(1390, "IMPORTSYSTEMSANDCOMPONENTSFROMEXCEL", "LANG_UPDATE_SYSTEMS_AND_COMPONENTS_FROM_EXCEL", 2, 6);
			// TdbListWindow context menu (the eleven ids its MenuInit enables by the selection).
			_AddWindowAction(1229, "COPY", "LANG_COPY", 2, 6);
			_AddWindowAction(1231, "COPYMULTIPLE", "LANG_COPY_MULTIPLE", 2, 6);
			_AddWindowAction(1233, "DELETE", "LANG_DELETE", 2, 6);
			_AddWindowAction(1248, "GOTO", "LANG_OPEN", 3, 6);
			_AddWindowAction(1250, "COPYCOMPONENTSPESIFICATIONFROM", "LANG_COPY_COMPONENT_SPESIFICATION_FROM", 2, 6);
			_AddWindowAction(1251, "COPYCOMPONENTSPESIFICATIONTO", "LANG_COPY_COMPONENT_SPESIFICATION_TO", 2, 6);
			_AddWindowAction(1285, "CREATESTANDARDCOMPONENTDATA", "LANG_STANDARD_COMPONENT", 2, 6);
			_AddWindowAction(1286, "DROPSTANDARDCOMPONENTDATA", "LANG_REMOVE", 2, 6);
			_AddWindowAction(1288, "CREATESTANDARDCOMPONENTFROMUNIQUECOMPONENT", "LANG_NEW", 2, 6);
			_AddWindowAction(1289, "GOTOSTANDARDCOMPONENT", "LANG_STANDARD_COMPONENT", 3, 6);
			_AddWindowAction(1368, "COPYTOANOTHERLOCATION", "LANG_LOCATION_CODE", 2, 6);
			// The navigation trees' items (ContextMenuAIDs of the system classifications and
			// systems, of the document folders): TdbSystemTreeWindow and TdbFolderTreeWindow.
			_AddWindowAction(1217, "ADDSYSTEMCLASSIFICATION", "LANG_ADD_NEW_SYSTEM_CLASSIFICATION", 2, 6);
			_AddWindowAction(1219, "DELETELEVEL", "LANG_DELETE", 2, 6);
			_AddWindowAction(1235, "RENAMELEVEL", "LANG_RENAME_LEVEL", 2, 6);
			_AddWindowAction(1236, "SHOWALLCHILDSYSTEMS", "LANG_SHOW_ALL_SYSTEMS", 3, 6);
			_AddWindowAction(1237, "SHOWALLCHILDSYSTEMSWITHCOMPONENTS", "LANG_SHOW_ALL_SYSTEMS_WITH_COMPONENTS", 3, 6);
			_AddWindowAction(1280, "ADDINLINE", "LANG_NEW", 2, 6);
			_AddWindowAction(1281, "DELETELEVEL", "LANG_DELETE", 2, 6);
			_AddWindowAction(1282, "EDIT", "LANG_EDIT", 2, 6);
			_AddWindowAction(1344, "DOWNLOADFILES", "LANG_MIDAFEN_DOWNLOAD_ALL_FILES", 3, 6);
			// A system's 1247 names no method the code tells: its item does nothing (an id without an
			// entry throws when the menu is built).
			_AddWindowAction(1247, "", "", 2, 6);
			// The maintenance routines' toolbar (TdbMaintenanceToolbar): add, delete, show all, show the project's.
			_AddWindowAction(1296, "ADDMENUCOMMAND", "LANG_NEW", 2, 6);
			_AddWindowAction(1297, "DELETE", "LANG_DELETE", 2, 6);
			_AddWindowAction(1298, "SHOWALL", "LANG_SHOW_ALL", 3, 6);
			_AddWindowAction(1304, "SHOWALLINPROJECT", "LANG_PROJECT", 3, 6);

			// RoomItemListWindow toolbar and room menu (permission group 2, rooms).
			_AddWindowAction(ID_IDM_MENU_NEW, "ADDROOM", "LANG_NEW", 2, 2);
			_AddWindowAction(ID_IDM_MENU_FIND, "SEARCHADVANCED", "LANG_SEARCH", 3, 2);
			_AddWindowAction(ID_IDM_MENU_EDIT, "EDITROOM", "LANG_EDIT", 3, 2);
			_AddWindowAction(ID_IDM_OPENRFP, "EDITRFP", "LANG_RFP", 3, 2);
			_AddWindowAction(ID_IDM_UNDOMARK, "UNMARKROOM", "LANG_REACTIVATE_ROOM", 2, 2);
			_AddWindowAction(ID_IDM_ARCHICAD, "SHOWROOMINARCHICAD", "LANG_ARCHICAD", 3, 2);
			_AddWindowAction(ID_IDM_REVITLINK, "SHOWINREVIT", "Revit", 3, 2);
			// RoomItemListWindow requirements sub-menu (RFPCreationMenu, group 2).
			_AddWindowAction(ID_IDM_FIX_AREA_POS_HEIGHT, "CREATEUNIQUERFP", "LANG_UNIQUE", 2, 2);
			_AddWindowAction(ID_IDM_RFP_NEGATIVE_VALUES, "CREATESTANDARDRFP", "LANG_STANDARD", 2, 2);
			_AddWindowAction(ID_IDM_RFP_WARNING, "CREATEDERIVEDRFP", "LANG_DERIVED", 2, 2);
			_AddWindowAction(ID_IDM_ENABLERFP, "CREATECOPIEDRFP", "LANG_COPIED", 2, 2);
			_AddWindowAction(ID_IDM_DELETE_RFP, "DELETERFP", "LANG_DELETE", 2, 2);
			// RoomItemListWindow surface finishes items (group 5, surface treatments).
			_AddWindowAction(ID_IDM_ROOMSURFACETREATMENTLIST, "EDITROOMSURFACETREATMENT", "LANG_ROOM_SURFACE_TREATMENT", 3, 5);
			_AddWindowAction(ID_IDM_FIX_FINISH_AREA_POS_HEIGHT, "CREATEUNIQUEROOMSURFACETREATMENT", "LANG_UNIQUE", 2, 5);
			_AddWindowAction(ID_IDM_FINISH_NEGATIVE_VALUES, "CREATESTANDARDROOMSURFACETREATMENT", "LANG_STANDARD", 2, 5);
			_AddWindowAction(ID_IDM_FINISH_WARNING, "CREATEDERIVEDROOMSURFACETREATMENT", "LANG_DERIVED", 2, 5);
			_AddWindowAction(ID_IDM_ENABLE_FINISH, "CREATECOPIEDROOMSURFACETREATMENT", "LANG_COPIED", 2, 5);
			_AddWindowAction(ID_IDM_DELETE_FINISH, "DELETEROOMSURFACETREATMENT", "LANG_DELETE", 2, 5);
		}
	}
}
