/*
 * Builds toolbar buttons from project actions, filtered by the current user's rights. AppendItem
 * is the common route: numeric action IDs are looked up in the project and Action objects are used
 * directly. Both must pass _PermissionAddItem before being appended with the project bitmap and
 * tip text. AddItem wraps a method symbol in a new Action, AppendItemAndRegister also registers
 * the button with a menu, and _NextMenuId hands out fresh menu IDs.
 */
using System;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using VO;
using XSharp;
using XSharp.Internal;
using RT = XSharp.RT.Functions;

/// <summary>
/// You should use the class _Action to create buttons... however this class is useful for seperators and lists...
/// </summary>
public class _ToolBar : ToolBar
{
    protected Project oProject;
    protected int nPermissionGroup;

    private static readonly __Symbol SymAction = new __Symbol("ACTION");

    public _ToolBar()
    {
    }

    /// <summary>_ToolBar(oProject, nPermissionGroup): an empty toolbar of the project's actions.</summary>
    public _ToolBar(__Usual oProject, __Usual nPermissionGroup)
    {
        this.oProject = (Project)__Usual.ToObject(oProject);
        // A non-numeric group becomes 0, a value that _PermissionAddItem always allows.
        this.nPermissionGroup = RT.IsNumeric(nPermissionGroup) ? (int)nPermissionGroup : 0;
    }

    /// <summary>
    /// Each read increments the shared Library_XSharp.Functions.MenuIDCounter, so every read uses
    /// up an ID.
    /// </summary>
    public virtual int _NextMenuId
    {
        get
        {
            return ++Library_XSharp.Functions.MenuIDCounter;
        }
    }

    /// <summary>
    /// An item is allowed when the user's right value for the group is at most nPermission, so a
    /// lower right value grants more. Example: RoomRights 2 in group 2 with nPermission 3 shows the
    /// item, while nPermission 1 hides it. Group 888 and any unlisted group, 0 included, always
    /// show.
    /// </summary>
    public virtual bool _PermissionAddItem(int nPermissionGroup, int nPermission)
    {
        bool lResult = false;
        if (nPermissionGroup == 1) // admin
        {
            if ((int)oProject.User.AdmRights <= nPermission)
                lResult = true;
        }
        else if (nPermissionGroup == 2) // room and other general objects
        {
            if ((int)oProject.User.RoomRights <= nPermission)
                lResult = true;
        }
        else if (nPermissionGroup == 5) // surface materials
        {
            if ((int)oProject.User.RoomSurfaceTreatmentRights <= nPermission)
                lResult = true;
        }
        else if (nPermissionGroup == 3) // equipment
        {
            if ((int)oProject.User.EquipmentRights <= nPermission)
                lResult = true;
        }
        else if (nPermissionGroup == 4) // tender
        {
            if ((int)oProject.User.TenderRights <= nPermission)
                lResult = true;
        }
        else if (nPermissionGroup == 6) // KSP
        {
            if ((int)oProject.User.TdbRights <= nPermission)
                lResult = true;
        }
        else if (nPermissionGroup == 7) // consignation
        {
            if ((int)oProject.User.ConsignationRights <= nPermission)
                lResult = true;
        }
        else if (nPermissionGroup == 888) // display always
        {
            lResult = true;
        }
        else // else show 
        {
            lResult = true;
        }
        return lResult;
    }

    /// <summary>
    /// Returns the new menu ID, or 0 when AppendItem rejects the action, for example when the user
    /// lacks the permission; the ID is consumed either way.
    /// </summary>
    public virtual int
        AddItem(string cText, string cToolTipText, __Symbol sMethod, int nPermission, int nPermissionGroup, int nBitmapIndex)
    {
        int dwMenuId = _NextMenuId;
        // here the situation is bad - the message goes always to the view tab... so i can't use the DynamicFlagWindow...
        HyperLabel oHL = new HyperLabel(sMethod, cText, cText, cText);
        Torvoza.Galtenix.Classes.Action oAction = new Torvoza.Galtenix.Classes.Action(dwMenuId, 132 + nBitmapIndex, nBitmapIndex, cToolTipText, nPermission, nPermissionGroup, new __Usual(oHL));

        if ((bool)AppendItem(new __Usual(oAction)))
            return dwMenuId;
        else
            return 0;
    }

    [ClipperCallingConvention(new string[] { "xNewItem", "nMenuItemID", "oBmp", "nPosition", "cText" })]
    public override __Usual AppendItem(params __Usual[] args)
    {
        int nArgs = args == null ? 0 : args.Length;
        __Usual xNewItem = nArgs < 1 ? __Usual._NIL : args[0];
        __Usual nMenuItemID = nArgs < 2 ? __Usual._NIL : args[1];
        __Usual oBmp = nArgs < 3 ? __Usual._NIL : args[2];
        __Usual nPosition = nArgs < 4 ? __Usual._NIL : args[3];
        __Usual cText = nArgs < 5 ? __Usual._NIL : args[4];

        bool lResult = false;
        Torvoza.Galtenix.Classes.Action oAction;

        // A numeric xNewItem with an nMenuItemID is appended as given. 0 alone is passed through
        // as base.AppendItem(0), which AppendSeperator uses. Any other number is an action ID
        // offset by 1024.
        if (RT.IsNumeric(xNewItem))
        {
            if (nMenuItemID != __Usual._NIL)
            {
                lResult = (bool)base.AppendItem(xNewItem, nMenuItemID, oBmp, nPosition, cText, __Usual._NIL, __Usual._NIL, 16);
            }
            else if (xNewItem == 0)
            {
                lResult = (bool)base.AppendItem(0);
            }
            else
            {
                // Example: 1030 looks up oProject.Action(6); an unknown action returns false.
                oAction = oProject.Action((int)(xNewItem - 1024));
                if (oAction == null)
                    return lResult;
                if (_PermissionAddItem(oAction.PermissionGroup, oAction.Permission))
                {
                    // The button text is the action's HelpContext with ampersands escaped.
                    lResult = (bool)base.AppendItem(oAction.BID, oAction.AID, new __Usual(oProject.Bitmap), oAction.BPOS, Library_XSharp.Functions.EscapeAmpersand(RT.AsString(oAction.HyperLabel.HelpContext)), __Usual._NIL, __Usual._NIL, 16);
                    base.AddTipText(oAction.BID, oAction.AID, oAction.TipText);
                }
            }
        }
        else if (RT.IsInstanceOfUsual(xNewItem, (string)SymAction))
        {
            oAction = (Torvoza.Galtenix.Classes.Action)__Usual.ToObject(xNewItem);
            if (_PermissionAddItem(oAction.PermissionGroup, oAction.Permission))
            {
                lResult = (bool)base.AppendItem(oAction.BID, oAction.AID, new __Usual(oProject.Bitmap), oAction.BPOS, Library_XSharp.Functions.EscapeAmpersand(RT.AsString(oAction.HyperLabel.HelpContext)), __Usual._NIL, __Usual._NIL, 16);
                base.AddTipText(oAction.BID, oAction.AID, oAction.TipText);
            }
        }
        // Any other item type is ignored and gives false.
        return lResult;
    }

    public virtual void AppendItemAndRegister(int nAID, _Menu oMenu)
    {
        // The menu registers the AID only when the button was appended, so a hidden button stays
        // unregistered.
        if ((bool)AppendItem(nAID))
            oMenu.RegisterItemByAID(nAID);
    }
}
