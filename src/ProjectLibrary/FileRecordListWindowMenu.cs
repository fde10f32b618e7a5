using XSharp;

/// <summary>
/// FileRecordListWindowMenu(oProject, nPermissionGroup): the context menu of a file list
/// (FileRecordListWindow, whose MenuInit enables its items by the selection and makes the item of
/// its default action the menu's default): open, save as, new, delete and properties, each calling
/// the list window's method of that name.
/// </summary>
public class FileRecordListWindowMenu : _Menu
{
	public FileRecordListWindowMenu(Torvoza.Galtenix.Classes.Project oProject, int nPermissionGroup)
		: base(new __Usual(oProject), nPermissionGroup)
	{
		_AddAction(1273, "OpenFile", "LANG_OPEN");
		_AddAction(1274, "SaveAs", "LANG_SAVE_AS");
		AppendItem(-1);
		_AddAction(1279, "New", "LANG_NEW");
		_AddAction(1276, "Delete", "LANG_DELETE");
		AppendItem(-1);
		_AddAction(1277, "PropertiesMenuCommand", "LANG_PROPERTIES");
	}
}
