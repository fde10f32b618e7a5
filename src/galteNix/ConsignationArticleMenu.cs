using XSharp;

/// <summary>
/// The context menu of the consignation article list (ConsignationArticleWindow): data (1334),
/// edit many (3002), set received (3003) and new part of (1335), which the window's MenuInit
/// enables, then the status menus.
/// </summary>
public class ConsignationArticleMenu : ConsignationMenu
{
    public ConsignationArticleMenu(__Usual oProject) : base(new __Array(new __Usual[] { 1334, 3002, 3003, 1335 }), oProject, 7, 1)
    {
        AddStatusMenus();
    }
}
