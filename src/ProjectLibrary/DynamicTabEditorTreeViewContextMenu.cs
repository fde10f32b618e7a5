using Torvoza.Galtenix.Classes;

/// <summary>
/// DynamicTabEditorTreeViewContextMenu(oProject, nPermissionGroup): the context menu of the layout
/// editor's tree: add, delete, copy, paste and the element templates, under the ids of the
/// editor's menu so its MenuInit enables them by selection.
/// </summary>
public class DynamicTabEditorTreeViewContextMenu : _Menu
{
	public DynamicTabEditorTreeViewContextMenu(Project oProject, int nPermissionGroup) : base(oProject, nPermissionGroup)
	{
		_AddAction(1085, "DynamicTabEditorAddCacheObject", "LANG_ADD");
		_AddAction(1086, "DynamicTabEditorDeleteCacheObject", "LANG_DELETE");
		AppendItem(-1);
		_AddAction(1324, "Copy", "LANG_COPY");
		_AddAction(1325, "CopyMultiple", "LANG_COPY_MULTIPLE");
		_AddAction(1326, "Paste", "LANG_PASTE");
		AppendItem(-1);
		_AddAction(1179, "AddSurfaceTreatmentGE", "LANG_ADD_SURFACE_TREATMENT_ELEMENT");
		_AddAction(1191, "AddYesNoCommentGE", "LANG_ADD_YES_NO_COMMENT_ELEMENT");
		_AddAction(1192, "AddYesNoCountCommentGE", "LANG_ADD_YES_NO_COUNT_COMMENT_ELEMENT");
	}
}
