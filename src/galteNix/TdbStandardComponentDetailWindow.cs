/*
 * Builds the standard component form. Text fields and two choose buttons are bound through an item
 * container to properties of the loaded item, laid out by a dynamic drawer, and drawn once in the
 * constructor. The choose and clear methods pass the current item to a shared choose manager,
 * which was created with this window, the project and the same container. SetReadOnly keeps the
 * manufacturer and supplier texts from being typed into, so those values are set through the
 * choose and clear methods.
 */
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
    public TdbStandardComponentDetailWindow() {
    }
    /// <summary>
    /// TdbStandardComponentDetailWindow(oOwner, oProject, lModal): the standard component's name,
    /// description, product name and alternative number, and its manufacturer and supplier, which
    /// are chosen (and cleared) through the choose manager.
    /// </summary>
    public TdbStandardComponentDetailWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lModal = false) : base(oOwner, oProject, lModal) {
        const int nMargin = 15;
        oContainer = new GUIElementDBItemContainer();
        oChooseManager = new TdbComponentChooseManager(new __Usual(this), new __Usual(oProject), new __Usual(oContainer));
        var oDrawer = new DynamicGUIDrawer();
        oGEName = new GUIElementText(new __Usual(new Dimension(300, 20)));
        // Each bind links the element's TextValue to the named item property. oGEName is kept in a
        // field so that SetNameControlFocus can reach it.
        oDrawer.Add(Languages.Language.GetLang("LANG_NAME"), new __Usual(oContainer.bind(oGEName, new __Symbol("TextValue"), new __Symbol("Name"))));
        oDrawer.Add(Languages.Language.GetLang("LANG_DESCRIPTION"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(300, 20))), new __Symbol("TextValue"), new __Symbol("Description"))));
        oDrawer.Add(Languages.Language.GetLang("LANG_PRODUCT_NAME"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(300, 20))), new __Symbol("TextValue"), new __Symbol("ProductName"))));
        oDrawer.Add(Languages.Language.GetLang("LANG_ALTERNATIVE_NO"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(300, 20))), new __Symbol("TextValue"), new __Symbol("AlternativeNo"))));
        oGEManufacturer = new GUIElementButton("ChooseManufacturer", 1, "...", "", new __Usual(new Dimension(300, 20)));
        oDrawer.Add(Languages.Language.GetLang("LANG_MANUFACTURER"), new __Usual(oContainer.bind(oGEManufacturer, new __Symbol("TextValue"), new __Symbol("ManufacturerName"))));
        oGESupplier = new GUIElementButton("ChooseSupplier", 1, "...", "", new __Usual(new Dimension(300, 20)));
        oDrawer.Add(Languages.Language.GetLang("LANG_SUPPLIER"), new __Usual(oContainer.bind(oGESupplier, new __Symbol("TextValue"), new __Symbol("SupplierName"))));
        // The size is set before Draw, which starts at x 15 and 15 below the top of the canvas.
        this.Size = new Dimension(500, 300);
        this.Draw(new __Usual(oDrawer), new __Usual(new Point(nMargin, this.CanvasArea.Top - nMargin)), 1, new __Usual(new __Array()));
    }
    public virtual void ChooseManufacturer(params __Usual[] args) {
        // oItem may be empty here; the choose manager receives it as it is.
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
    public override void SetReadOnly(bool lValue) {
        base.SetReadOnly(lValue);
        if (!lValue) {
            // This applies on the editable path only: the element stays editable, but its text
            // control is read-only.
            oGEManufacturer.Control.ReadOnly = true;
            oGESupplier.Control.ReadOnly = true;
        }
    }
}
