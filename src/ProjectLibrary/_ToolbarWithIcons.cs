/*
 * Adds toolbar buttons whose icons are loaded into the toolbar's own 16x16 image list. The
 * AppendItemAID overloads look up the project action for an AID and pass its symbol, text, tip and
 * permissions to AppendItemParams. AppendItemParams checks permission, adds the icon, appends the
 * button and, if a menu is given, registers the button with it.
 */
using System;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using VO;
using XSharp;
using XSharp.Internal;
using RT = XSharp.RT.Functions;

/// <summary>
/// Use this instead of _ToolBar if you want to add items and get an image list from the tool bar
/// </summary>
public class _ToolbarWithIcons : _DropDownToolBar
{
    protected ImageList oImageList;

    public _ToolbarWithIcons()
    {
    }

    /// <summary>The icons appended through AppendItemParams go into this toolbar's own 16x16 image list.</summary>
    public _ToolbarWithIcons(__Usual oProject, __Usual nPermissionGroup) : base(oProject, nPermissionGroup)
    {
        oImageList = new ImageList(1, new Dimension(16, 16), __Usual._NIL, __Usual._NIL, 1);
        this.ImageList = oImageList;
    }

    public virtual int
        AppendItemAID(int nAID, ResourceID oIconResourceId, _Menu oRegisterWithMenu)
    {
        // The AID itself is reused as the button's menu ID, and the action's HelpContext becomes
        // the button text; an unknown action returns 0.
        Torvoza.Galtenix.Classes.Action oAction = oProject.Action(nAID - 1024);
        if (oAction == null)
            return 0;
        return AppendItemParams(oAction.HyperLabel.NameSym, RT.AsString(oAction.HyperLabel.HelpContext), oAction.TipText, oIconResourceId, oAction.Permission, oAction.PermissionGroup, nAID, oRegisterWithMenu);
    }
    public virtual int
        AppendItemAID(int nAID, string cCustomText, ResourceID oIconResourceId, _Menu oRegisterWithMenu)
    {
        // Works like the overload above, but uses cCustomText as the button text.
        Torvoza.Galtenix.Classes.Action oAction = oProject.Action(nAID - 1024);
        if (oAction == null)
            return 0;
        return AppendItemParams(oAction.HyperLabel.NameSym, cCustomText, oAction.TipText, oIconResourceId, oAction.Permission, oAction.PermissionGroup, nAID, oRegisterWithMenu);
    }


    public virtual int AppendItemParams(__Symbol symAction, string cToolbarText, string cToolTipText, ResourceID oIconResource, int nPermission, int nPermissionGroup, int nMenuItemID, _Menu oMenuToRegisterWith)
    {
        if (!_PermissionAddItem(nPermissionGroup, nPermission))
            return 0;

        // A menu ID of 0 asks _NextMenuId for a fresh one.
        if (nMenuItemID == 0)
            nMenuItemID = _NextMenuId;

        // The icon goes into the image list before the button is appended, and its index is the
        // image passed to AppendItem.
        int nIconIndex = oImageList.Add(
            new __Usual(new VO.Icon(new __Usual(oIconResource), __Usual._NIL, 16, 16))
        );
        // A numeric image index together with a menu ID takes the plain append path of
        // _ToolBar.AppendItem, so the permission check above is the only one; failure returns 0.
        if (!(bool)AppendItem(nIconIndex, nMenuItemID, __Usual._NIL, __Usual._NIL, cToolbarText, __Usual._NIL, __Usual._NIL, 16))
            return 0;
        base.AddTipText(nIconIndex, nMenuItemID, cToolTipText);
        if (oMenuToRegisterWith != null)
        {
            // The registered menu item runs symAction and uses the toolbar text as its caption.
            HyperLabel oHL = new HyperLabel(symAction, cToolbarText, cToolbarText, "");
            oMenuToRegisterWith.RegisterItem(nMenuItemID, new __Usual(oHL));
        }
        return nMenuItemID;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void AppendSeperator(params __Usual[] args)
    {
        AppendItem(0);
    }

}
