/*
 * Builds the system detail form and keeps its room, contract and chooser fields in step with the
 * loaded system. The constructor binds text fields, choose buttons and a contract combo box to the
 * system's properties through an item container. Manufacturer and supplier go through a shared
 * choose manager, while the room is picked in a room dialog here. Load refills the contract list
 * depending on whether the system is editable, Save reloads after a successful save, and
 * SetReadOnly keeps the derived fields read-only.
 */
using Torvoza.Galtenix.Classes;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using VO;

public class TdbSystemDetailWindow : TdbItemDetailWindow{
    protected GUIElementText oGeSystemNumber;
    protected GUIElementText oGERoomName;
    protected GUIElementButton oGESupplier;
    protected GUIElementButton oGEManufacturer;
    protected GUIElementButton oGERoom;
    protected GUIElementComboBox oGEContract;
    /// <summary>
    /// True while the combo holds the manager's full contract list; false after it was filled with
    /// one system's own contract.
    /// </summary>
    protected bool lUserContractsLoaded;
    protected TdbComponentChooseManager oChooseManager;
    /// <summary>
    /// TdbSystemDetailWindow(oOwner, oProject): the system's number and name, its room (chosen) and
    /// its supplier and manufacturer (chosen through the choose manager).
    /// </summary>
    public TdbSystemDetailWindow(object oOwner, Project oProject) : base(oOwner, oProject) {
        oContainer = new GUIElementDBItemContainer();
        oChooseManager = new TdbComponentChooseManager(new __Usual(this), new __Usual(oProject), new __Usual(oContainer));
        var oDrawer = new DynamicGUIDrawer();
        oGeSystemNumber = new GUIElementText(new __Usual(new Dimension(200, 20)));
        oDrawer.Add(Languages.Language.GetLang("LANG_NUMBER"), new __Usual(oContainer.bind(oGeSystemNumber, new __Symbol("TextValue"), new __Symbol("Number"))));
        oDrawer.Add(Languages.Language.GetLang("LANG_NAME"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(300, 20))), new __Symbol("TextValue"), new __Symbol("Name"))));
        oGERoom = new GUIElementButton("ChooseRoom", 1, "...", "", new __Usual(new Dimension(200, 20)));
        oDrawer.Add(Languages.Language.GetLang("LANG_ROOM"), new __Usual(oContainer.bind(oGERoom, new __Symbol("TextValue"), new __Symbol("RoomFuncNoAndArchitectNo"))));
        oGERoomName = new GUIElementText(new __Usual(new Dimension(300, 20)));
        oDrawer.Add(Languages.Language.GetLang("LANG_ROOM_NAME"), new __Usual(oContainer.bind(oGERoomName, new __Symbol("TextValue"), new __Symbol("RoomName"))));
        oGEManufacturer = new GUIElementButton("ChooseManufacturer", 1, "...", "", new __Usual(new Dimension(300, 20)));
        oDrawer.Add(Languages.Language.GetLang("LANG_MANUFACTURER"), new __Usual(oContainer.bind(oGEManufacturer, new __Symbol("TextValue"), new __Symbol("ManufacturerName"))));
        oGESupplier = new GUIElementButton("ChooseSupplier", 1, "...", "", new __Usual(new Dimension(300, 20)));
        oDrawer.Add(Languages.Language.GetLang("LANG_SUPPLIER"), new __Usual(oContainer.bind(oGESupplier, new __Symbol("TextValue"), new __Symbol("SupplierName"))));
        // Starts with the manager's contract list; Load may replace it later.
        oGEContract = new GUIElementComboBox(((TdbManager)oProject.TdbManager).Contracts, 4);
        oDrawer.Add(Languages.Language.GetLang("LANG_CONTRACT"), new __Usual(oContainer.bind(oGEContract, new __Symbol("Value"), new __Symbol("ContractNo"))));
        this.Draw(new __Usual(oDrawer), new __Usual(new Point(15, this.CanvasArea.Top - 15)), 1, new __Usual(new __Array()));
    }
    public virtual void ChooseManufacturer(params __Usual[] args) {
        oChooseManager.ChooseManufacturer(oItem);
    }
    public virtual void ChooseRoom(params __Usual[] args) {
        RoomChooseDialog oChooseDialog;
        TdbSystem oSys;
        // Without a loaded system there is nothing to assign a room to.
        if (!Functions.Empty(oItem)) {
            oSys = (TdbSystem)oItem;
        } else {
            return;
        }
        oChooseDialog = new RoomChooseDialog(this,oProject,false);
        oChooseDialog.Show(3);
        // Only result 1 assigns a room, and an empty chosen item leaves the old room in place.
        if (oChooseDialog.Result == 1) {
            Room oRoom;
            oRoom = (Room)oChooseDialog.ChoosenItem;
            if (!Functions.Empty(oRoom)) {
                oRoom.Load(null);
                oSys.Room = oRoom;
            }
        }
        // These refreshes and the changed flag run after any dialog result, including one where no
        // room was assigned.
        this.oContainer.ReLoadProperty(new __Symbol("ROOMFUNCNOANDARCHITECTNO"));
        oGERoom.Control.ToolTipText = oSys.RoomFuncNoAndArchitectNo;
        this.oContainer.ReLoadProperty(new __Symbol("ROOMNAME"));
        lHasChanged = true;
    }
    public virtual void ChooseSupplier(params __Usual[] args) {
        oChooseManager.ChooseSupplier(oItem);
    }
    public virtual void ClearChooseManufacturer(params __Usual[] args) {
        oChooseManager.ClearChooseManufacturer(oItem);
    }
    public virtual void ClearChooseRoom(params __Usual[] args) {
        if (!Functions.Empty(oItem)) {
            TdbSystem oSys;
            oSys = (TdbSystem)oItem;
            // Nothing happens when the system has no room id, and the changed flag is left as it
            // was.
            if (!Functions.Empty(oSys.RoomId)) {
                oSys.Room = null;
                // The same item is assigned to the container again so that the bound fields are
                // set from it anew.
                this.oContainer.Item = this.oItem;
                oGERoom.Control.ToolTipText = "";
                lHasChanged = true;
            }
        }
    }
    public virtual void ClearChooseSupplier(params __Usual[] args) {
        oChooseManager.ClearChooseSupplier(oItem);
    }
    public override bool Load(DBRecord oItem,bool lForceReload) {
        // The contract list is changed only when the item differs from the current one or a reload
        // is forced, and only for a TdbSystem with a drawn combo control.
        if (!Functions.Empty(oGEContract) && !Functions.Empty(oGEContract.Control) && oItem is TdbSystem &&
                (this.oItem != oItem || lForceReload)) {
            TdbSystem oSys;
            oSys = (TdbSystem)oItem;
            if (oGEContract.Control is ComboBox) {
                ComboBox oContrCombo;
                oContrCombo = (ComboBox)oGEContract.Control;
                // A non-editable system gets a one-row list with its own contract text and number,
                // so its contract shows even if it is outside the manager's list. The flag is
                // reset so that the next editable system refills the full list.
                if (!oSys.Editable) {
                    lUserContractsLoaded = false;
                    oContrCombo.FillUsing(new __Array(new __Usual[] { new __Array(new __Usual[] { oSys.ContractText, oSys.ContractNo }) }));
                } else if (!lUserContractsLoaded) {
                    TdbManager oTdbManager;
                    oTdbManager = (TdbManager)oProject.TdbManager;
                    oContrCombo.FillUsing(oTdbManager.Contracts);
                    lUserContractsLoaded = true;
                }
            }
            oGERoom.Control.ToolTipText = oSys.RoomFuncNoAndArchitectNo;
        }
        return base.Load(oItem,lForceReload);
    }
    public override bool Save(params __Usual[] args) {
        if (base.Save()) {
            // Reloading with force after saving refreshes the contract list, the room tooltip and
            // the bound values from the saved item.
            this.Load(oItem,true);
            return true;
        }
        return false;
    }
    public override void SetReadOnly(bool lValue) {
        base.SetReadOnly(lValue);
        oGERoom.SetReadOnly(lValue);
        oGEManufacturer.SetReadOnly(lValue);
        oGESupplier.SetReadOnly(lValue);
        // When the form is editable, the number and room name stay read-only, and the room,
        // manufacturer and supplier text controls accept no typing, so those values are set
        // through the choose and clear methods.
        if (!lValue) {
            oGeSystemNumber.SetReadOnly(true);
            oGERoomName.SetReadOnly(true);
            oGERoom.Control.ReadOnly = true;
            oGEManufacturer.Control.ReadOnly = true;
            oGESupplier.Control.ReadOnly = true;
        }
    }
}
