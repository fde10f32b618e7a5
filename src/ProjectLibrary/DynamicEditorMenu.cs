using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;

/// <summary>
/// DynamicEditorMenu(oProject, nPermissionGroup): the menu and tool bar of the dynamic-GUI layout
/// editor (DynamicTabWindowEditor). Its items carry the ids the editor enables by selection in
/// MenuInit and SetCurrentWindow: 1085 add a child, 1086 delete, 1087 save, 1270 preview, 1324
/// copy, 1325 copy several times, 1326 paste, 1179/1191/1192 the element templates of a group,
/// 1091/1092 move the focus to the property pane or the tree; moving up and down follow.
/// </summary>
public class DynamicEditorMenu : _Menu
{
	public DynamicEditorMenu(Project oProject, int nPermissionGroup) : base(oProject, nPermissionGroup)
	{
		_AddAction(1085, "DynamicTabEditorAddCacheObject", "LANG_ADD");
		_AddAction(1086, "DynamicTabEditorDeleteCacheObject", "LANG_DELETE");
		_AddAction(1087, "TabEditorSaveCache", "LANG_SAVE");
		_AddAction(1270, "RefreshTab", "LANG_PREVIEW");
		AppendItem(-1);
		_AddAction(1324, "Copy", "LANG_COPY");
		_AddAction(1325, "CopyMultiple", "LANG_COPY_MULTIPLE");
		_AddAction(1326, "Paste", "LANG_PASTE");
		AppendItem(-1);
		_AddAction(1179, "AddSurfaceTreatmentGE", "LANG_ADD_SURFACE_TREATMENT_ELEMENT");
		_AddAction(1191, "AddYesNoCommentGE", "LANG_ADD_YES_NO_COMMENT_ELEMENT");
		_AddAction(1192, "AddYesNoCountCommentGE", "LANG_ADD_YES_NO_COUNT_COMMENT_ELEMENT");
		AppendItem(-1);
		Add(Language.GetLang("LANG_MOVE_UP"), new __Symbol("MoveSelectedItemUp"), 888, true, nPermissionGroup);
		Add(Language.GetLang("LANG_MOVE_DOWN"), new __Symbol("MoveSelectedItemDown"), 888, true, nPermissionGroup);
		_AddAction(1091, "Focus", "LANG_PROPERTIES");
		_AddAction(1092, "Focus", "LANG_TREE");
		EnableItem(1091);
		EnableItem(1092);

		// Each button's id is its icon's index in the tool bar's image list (VO's AppendItem takes
		// the button id first, then the menu item id).
		ToolBar oToolBar = new ToolBar();
		ImageList oImageList = new ImageList(4, new Dimension(16, 16));
		oToolBar.ImageList = oImageList;
		oToolBar.AppendItem(oImageList.Add(new Icon(new Resource_IDT_ADD())), 1085);
		oToolBar.AppendItem(oImageList.Add(new Icon(new Resource_IDT_X())), 1086);
		oToolBar.AppendItem(oImageList.Add(new Icon(new Resource_IDT_Y())), 1087);
		oToolBar.AppendItem(oImageList.Add(new Icon(new Resource_IDT_FIND())), 1270);
		this.ToolBar = oToolBar;
	}
}
