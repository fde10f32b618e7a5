/*
 * Lets the user pick or clear a component's manufacturer, supplier, room, type or standard
 * component through modal dialogs, and then refreshes the affected properties in the GUI
 * container. Each Choose method checks the item's class, shows a dialog with SHOW_MODAL, and
 * writes the selection only on IDOK. The Clear methods reset the same fields instead. The
 * constructor's owner window, project and container are shared by every method. The changed flag
 * lives on the owner window and is read or written only when that window exposes the haschanged
 * access or assign.
 */
using System;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Midafen;
using VO;
using Library_XSharp;
using XSharp;

using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using static f;
using static VOWin32APILibrary.Functions;

using __Usual = global::XSharp.__Usual;

/// <summary>
/// Pairs a supplier id with its name. Only the constructor sets the private fields, and the
/// properties only read them.
/// </summary>
public class SupplierInfo
{
    private int nId = 0;
    private string cName = "";
    public virtual int Id => nId;
    public virtual string Name => cName;
    public SupplierInfo(int nId, string cName)
    {
        this.nId = nId;
        this.cName = cName;
    }
}

public class TdbComponentChooseManager
{
    protected Window oOwnerWin;
    protected Project oProject;
    /// <summary>
    /// The property container that is reloaded after each edit. Only the standard-component methods
    /// check it with Empty before use.
    /// </summary>
    protected GUIElementDBItemContainer oContainer;
    private const int SHOW_MODAL = 3;

    /// <summary>
    /// Lists every supplier by name in a selection dialog. On IDOK with a non-empty id it returns a
    /// two-element array {id, name}. It returns null when the query fails, the dialog is cancelled
    /// or no id is selected.
    /// </summary>
    public virtual __Array _GetSupplier(DBRecord oItem)
    {
        SelectSupplierDialog oDlg;
        SQLQuery oQuery;
        oQuery = new SQLQuery("SELECT s.name, s.supplier_id FROM supplier s ORDER BY s.name", new __Array(new __Usual[0]));
        if (!oQuery.Success)
        {
            return null;
        }
        oDlg = new SelectSupplierDialog(oOwnerWin, oProject);
        oDlg.FillListView(oQuery);
        oDlg.Show(SHOW_MODAL);
        oQuery.Close();
        if (oDlg.Result == IDOK)
        {
            var nId = oDlg.GetSelectedId();
            if (!Empty(nId))
            {
                // Callers read the id from position 0 and the name from position 1.
                return new __Array(new __Usual[] { nId, oDlg.GetSelectedName() });
            }
        }
        return null;
    }

    /// <summary>
    /// Only abstract components and systems pass. Any other item is logged and rejected.
    /// </summary>
    public virtual bool _IsValid(DBRecord oItem)
    {
        if (!IsInstanceOfUsual(oItem, _tdbabstractcomponent) && !IsInstanceOfUsual(oItem, _tdbsystem))
        {
            DebugOutput("ERROR oItem is not TdbAbstractComponent or TdbSystem: ", oItem);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stores the chosen supplier's id and name as the manufacturer. Only the name property is
    /// reloaded, and the window is marked changed.
    /// </summary>
    public virtual void ChooseManufacturer(DBRecord oItem)
    {
        __Array oResult;

        if (!_IsValid(oItem))
        {
            return;
        }

        oResult = _GetSupplier(oItem);
        if (Empty(oResult))
        {
            return;
        }
        IVarPut(oItem, _manufacturerid, oResult[0]);
        IVarPut(oItem, _manufacturername, oResult[1]);
        oContainer.ReLoadProperty(_manufacturername);
        SetHasChanged(true);
    }

    /// <summary>
    /// Only accepts a TdbComponent. After the dialog, the room properties and the button tooltip
    /// are refreshed whether or not a room was picked.
    /// </summary>
    public virtual void ChooseRoom(DBRecord oItem, GUIElementButton oGERoom)
    {
        RoomChooseDialog oDlg;
        TdbComponent oItemCasted;
        Room oRoom;

        if (IsInstanceOfUsual(oItem, _tdbcomponent))
        {
            oItemCasted = (TdbComponent)oItem;
        }
        else
        {
            DebugOutput("ERROR: choosing room for non component: ", oItem);
            return;
        }
        oDlg = new RoomChooseDialog(oOwnerWin, oProject, false);
        oDlg.Show(SHOW_MODAL);
        if (oDlg.Result == IDOK)
        {
            oRoom = (Room)oDlg.ChoosenItem;
            if (!Empty(oRoom))
            {
                oRoom.Load(null);
                oItemCasted.Room = oRoom;
            }
        }
        oContainer.ReLoadProperty(_roomfuncnoandarchitectno);
        // The tooltip takes RoomFuncNoAndArchitectNo, the same value as the property reloaded just
        // above.
        oGERoom.@Control.ToolTipText = oItemCasted.RoomFuncNoAndArchitectNo;
        oContainer.ReLoadProperty(_roomname);
        SetHasChanged(true);
    }

    public virtual TdbStandardComponent ChooseStandardComponent(DBRecord oItem)
    {
        // Wraps the single item in a one-element array so both paths share the batch logic.
        return ChooseStandardComponentForItems(new __Array(new __Usual[] { oItem }));
    }

    /// <summary>
    /// Applies one chosen standard component to a batch of components and returns it. It returns
    /// null for an empty batch, a cancelled dialog or no selection.
    /// </summary>
    public virtual TdbStandardComponent ChooseStandardComponentForItems(__Array aComponents)
    {
        uint nCount;
        uint i;
        TdbComponent oComponent;
        TdbChooseStandardComponentDialog oDlg;
        __Array aSelectedItems;
        TdbStandardComponent oStdItem;
        string cLastClassNo = "";
        string cClassNo = "";

        nCount = ALen(aComponents);
        if (nCount == 0)
        {
            return null;
        }
        // The dialog is seeded with the classification of the first editable TdbComponent. If
        // there is none, cClassNo stays "".
        for (i = 1; i <= nCount; i += 1)
        {
            if (IsInstanceOfUsual(aComponents[(int)i - 1], _tdbcomponent))
            {
                oComponent = (TdbComponent)__Usual.ToObject(aComponents[(int)i - 1]);
                if (oComponent.Editable)
                {
                    cClassNo = oComponent.ClassificationId;
                    break;
                }
            }
        }
        oDlg = new TdbChooseStandardComponentDialog(oOwnerWin, oProject, cClassNo);
        oDlg.Show(SHOW_MODAL);
        if (oDlg.Result == IDOK)
        {
            aSelectedItems = oDlg.SelectedItems;
        }
        else
        {
            return null;
        }
        if (ALen(aSelectedItems) == 0)
        {
            return null;
        }
        // Only the first selected standard component is used.
        oStdItem = (TdbStandardComponent)__Usual.ToObject(aSelectedItems[0]);
        ShowWaitCursor();
        // Sorts aComponents in place by ClassificationId so equal classifications sit together.
        // The loop below then passes true to MakeStandard for the first item of each
        // classification and false for the rest. Example: B, A, B sorts to A, B, B and gets true,
        // true, false.
        ASort(aComponents, default, default, new Func<__Usual, __Usual, __Usual>((x, y) => IVarGet(__Usual.ToObject(x), "ClassificationId") <= IVarGet(__Usual.ToObject(y), "ClassificationId")));
        cLastClassNo = "";
        for (i = 1; i <= nCount; i += 1)
        {
            oComponent = (TdbComponent)__Usual.ToObject(aComponents[(int)i - 1]);
            if (oComponent.ClassificationId != cLastClassNo)
            {
                oComponent.MakeStandard(oStdItem, true);
                cLastClassNo = oComponent.ClassificationId;
            }
            else
            {
                oComponent.MakeStandard(oStdItem, false);
            }
        }
        ShowNormalCursor();
        // The flag value is saved before the reloads and restored after them, so refreshing the
        // displayed properties does not by itself leave the window marked changed.
        if (!Empty(oContainer))
        {
            var oldChanged = GetHasChanged();
            oContainer.ReLoadProperty(_standardcomponentname);
            oContainer.ReLoadProperty(_productname);
            oContainer.ReLoadProperty(_alternativeno);
            oContainer.ReLoadProperty(_manufacturername);
            oContainer.ReLoadProperty(_suppliername);
            SetHasChanged(oldChanged);
        }
        return oStdItem;
    }

    /// <summary>
    /// Same flow as ChooseManufacturer, but it writes the supplier id and name.
    /// </summary>
    public virtual void ChooseSupplier(DBRecord oItem)
    {
        __Array oResult;

        if (!_IsValid(oItem))
        {
            return;
        }

        oResult = _GetSupplier(oItem);
        if (Empty(oResult))
        {
            return;
        }
        IVarPut(oItem, _supplierid, oResult[0]);
        IVarPut(oItem, _suppliername, oResult[1]);
        oContainer.ReLoadProperty(_suppliername);
        SetHasChanged(true);
    }

    /// <summary>
    /// The dialog is scoped to the item's System. On IDOK with a selection, the first record
    /// becomes the item's classification. When lReloadName is set, the record's NameSuggestion also
    /// replaces the name. It returns the record, or null otherwise.
    /// </summary>
    public virtual TdbComponentClassificationRecord ChooseType(DBRecord oItem, bool lReloadName)
    {
        TdbChooseComponentTypeDialog oDlg;
        TdbComponent oItemCasted;
        __Array aSelectedItems;

        if (IsInstanceOfUsual(oItem, _tdbcomponent))
        {
            oItemCasted = (TdbComponent)oItem;
        }
        else
        {
            DebugOutput("ERROR: choosing type for non component: ", oItem);
            return null;
        }
        oDlg = new TdbChooseComponentTypeDialog(oOwnerWin, oProject, oItemCasted.System);
        oDlg.Show(SHOW_MODAL);
        if (oDlg.Result == IDOK)
        {
            TdbComponentClassificationRecord oComponentClassificationRecord;
            aSelectedItems = oDlg.SelectedItems;
            if (ALen(aSelectedItems) > 0)
            {
                oComponentClassificationRecord = (TdbComponentClassificationRecord)__Usual.ToObject(aSelectedItems[0]);
                oItemCasted.ClassificationRec = oComponentClassificationRecord;
                if (lReloadName)
                {
                    oItemCasted.Name = oComponentClassificationRecord.NameSuggestion;
                    oContainer.ReLoadProperty(_name);
                }
                oContainer.ReLoadProperty(_classificationid);
                oContainer.ReLoadProperty(_classificationname);
                SetHasChanged(true);
                return oComponentClassificationRecord;
            }
        }
        return null;
    }

    public virtual void ClearChooseManufacturer(DBRecord oItem)
    {
        if (!_IsValid(oItem))
        {
            return;
        }
        // Nothing happens when no manufacturer is set, so clearing an empty field does not mark
        // the window changed. A cleared field holds id 0 and an empty name.
        if (!Empty(IVarGet(oItem, _manufacturerid)))
        {
            IVarPut(oItem, _manufacturerid, 0);
            IVarPut(oItem, _manufacturername, "");
            oContainer.ReLoadProperty(_manufacturername);
            SetHasChanged(true);
        }
    }

    public virtual void ClearChooseRoom(DBRecord oItem, GUIElementButton oGERoom)
    {
        TdbComponent oItemCasted;

        if (IsInstanceOfUsual(oItem, _tdbcomponent))
        {
            oItemCasted = (TdbComponent)oItem;
        }
        else
        {
            DebugOutput("ERROR: clearing room for non component: ", oItem);
            return;
        }
        // Only an assigned room is cleared, so the tooltip and the changed flag stay untouched
        // otherwise.
        if (!Empty(oItemCasted.RoomId))
        {
            oItemCasted.Room = null;
            oContainer.ReLoadProperty(_roomfuncnoandarchitectno);
            oGERoom.@Control.ToolTipText = "";
            oContainer.ReLoadProperty(_roomname);
            SetHasChanged(true);
        }
    }

    public virtual void ClearChooseStandardComponent(DBRecord oItem)
    {
        ClearChooseStandardComponentForItems(new __Array(new __Usual[] { oItem }));
    }

    /// <summary>
    /// Calls MakeUnique(true) on every element. An empty array still toggles the cursor and reloads
    /// the container properties.
    /// </summary>
    public virtual void ClearChooseStandardComponentForItems(__Array aComponents)
    {
        uint nCount;
        uint i;
        nCount = ALen(aComponents);
        ShowWaitCursor();
        for (i = 1; i <= nCount; i += 1)
        {
            ((TdbComponent)__Usual.ToObject(aComponents[(int)i - 1])).MakeUnique(true);
        }
        ShowNormalCursor();
        if (!Empty(oContainer))
        {
            var oldChanged = GetHasChanged();
            oContainer.ReLoadProperty(_standardcomponentname);
            oContainer.ReLoadProperty(_productname);
            oContainer.ReLoadProperty(_alternativeno);
            oContainer.ReLoadProperty(_manufacturername);
            oContainer.ReLoadProperty(_suppliername);
            SetHasChanged(oldChanged);
        }
    }

    public virtual void ClearChooseSupplier(DBRecord oItem)
    {
        if (!_IsValid(oItem))
        {
            return;
        }
        // Acts only when a supplier id is set, and resets it to 0 with an empty name.
        if (!Empty(IVarGet(oItem, _supplierid)))
        {
            IVarPut(oItem, _supplierid, 0);
            IVarPut(oItem, _suppliername, "");
            oContainer.ReLoadProperty(_suppliername);
            SetHasChanged(true);
        }
    }

    public virtual bool GetHasChanged(params __Usual[] args)
    {
        // Returns false when the owner window has no haschanged access.
        return IsAccess(oOwnerWin, _haschanged) && (bool)IVarGet(oOwnerWin, _haschanged);
    }

    public TdbComponentChooseManager(params __Usual[] args)
    {
        // The arguments are positional: owner window, project, then container. Missing trailing
        // arguments are taken as NIL before they are converted.
        int argCount = args?.Length ?? 0;
        __Usual oOwWin = argCount >= 1 ? args[0] : __Usual._NIL;
        __Usual oPro = argCount >= 2 ? args[1] : __Usual._NIL;
        __Usual oCont = argCount >= 3 ? args[2] : __Usual._NIL;
        {
            oOwnerWin = (Window)__Usual.ToObject(oOwWin);
            oProject = (Project)__Usual.ToObject(oPro);
            oContainer = (GUIElementDBItemContainer)__Usual.ToObject(oCont);
        }
    }

    public virtual void SetHasChanged(bool lVal)
    {
        // Does nothing when the owner window cannot assign haschanged.
        if (IsAssign(oOwnerWin, _haschanged))
        {
            IVarPut(oOwnerWin, _haschanged, lVal);
        }
    }
}
