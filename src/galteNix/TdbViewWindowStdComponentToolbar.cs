using XSharp;
using Language = Languages.Language;

/// <summary>
/// The Midafen window's toolbar while the standard component list is shown: new standard
/// component (TdbViewWindow.AddStandardComponent) and delete (TdbViewWindow.Delete), in the
/// permission group the window passes (6, TDB); both need TDB rights of at most 2, as copying does.
/// </summary>
public class TdbViewWindowStdComponentToolbar : _ToolbarWithIcons
{
    public TdbViewWindowStdComponentToolbar(__Usual oProject, __Usual nPermissionGroup)
        : base(oProject, nPermissionGroup)
    {
        this.AddItem(Language.GetLang("LANG_NEW"), Language.GetLang("LANG_NEW"), new __Symbol("ADDSTANDARDCOMPONENT"), 2, this.nPermissionGroup, 0);
        this.AddItem(Language.GetLang("LANG_DELETE"), Language.GetLang("LANG_DELETE"), new __Symbol("DELETE"), 2, this.nPermissionGroup, 1);
    }
}
