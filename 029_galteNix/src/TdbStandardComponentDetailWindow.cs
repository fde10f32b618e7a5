using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using VO;

public class TdbStandardComponentDetailWindow : TdbItemDetailWindow{
    protected GUIElementButton oGEManufacturer;
    protected GUIElementText oGEName;
    protected GUIElementButton oGESupplier;
    protected TdbComponentChooseManager oChooseManager;
    public virtual void ChooseManufacturer(params __Usual[] args) {
        oChooseManager.ChooseManufacturer(oItem);
    }
    public virtual void ChooseSupplier(params __Usual[] args) {
        oChooseManager.ChooseSupplier(oItem);
    }
    public virtual void ClearChooseManufacturer(params __Usual[] args) {
        oChooseManager.ClearChooseManufacturer(oItem);
    }
    public virtual void ClearChooseSupplier(params __Usual[] args) {
        oChooseManager.ClearChooseSupplier(oItem);
    }
    public virtual void SetNameControlFocus(params __Usual[] args) {
        oGEName.SetFocus();
    }
    /// <summary>
    /// In edit mode the manufacturer and supplier boxes are still read-only. Their values can only
    /// be set through the choose and clear buttons.
    /// </summary>
    public override void SetReadOnly(bool lValue) {
        base.SetReadOnly(lValue);
        if (!lValue) {
            oGEManufacturer.Control.ReadOnly = true;
            oGESupplier.Control.ReadOnly = true;
        }
    }
}
