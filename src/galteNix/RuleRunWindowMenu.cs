using XSharp;

/// <summary>
/// The context menu of RuleRunWindow's list: empty until it opens, when the window's MenuInit
/// fills it from the row under the mouse (DoBuildMenu).
/// </summary>
public class RuleRunWindowMenu : _Menu
{
    public RuleRunWindowMenu(Torvoza.Galtenix.Classes.Project oProject, int nPermissionGroup)
        : base(new __Usual(oProject), nPermissionGroup)
    {
    }
}
