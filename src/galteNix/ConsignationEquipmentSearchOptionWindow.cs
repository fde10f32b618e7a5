using galteNix;
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using static XSharp.RT.Functions;

/// <summary>
/// The option pane of the consignation equipment search: one text box per criterion of
/// ConsignationEquipmentFilter, one check box per equipment status and one for equipment not yet in
/// consignation. Search hands the filter to the search window (ConsignationEquipmentSearchWindow.Search).
/// </summary>
public class ConsignationEquipmentSearchOptionWindow : DialogWindow
{
    protected ConsignationEquipmentSearchWindow oSearchWin;
    protected Project oProject;
    protected SingleLineEdit oSupplierSLE, oOrderSLE, oAgreementSLE, oRoomSLE, oArticleSLE, oBarCodeSLE, oSerialNoSLE, oAltIDSLE, oBimIDSLE;
    protected CheckBox oNotInConsignationCB;
    protected __Array aStatusCBs;

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oSearchWin", "oProject", "oOrder" })]
    public ConsignationEquipmentSearchOptionWindow(params __Usual[] args) : base(__Usual.ToObject(args[0]), "IDD_DEFDLG", false)
    {
        int nArgs = args != null ? args.Length : 0;
        oSearchWin = (ConsignationEquipmentSearchWindow)__Usual.ToObject(args[0]);
        oProject = (Project)__Usual.ToObject(nArgs >= 2 ? args[1] : __Usual._NIL);
        Order oOrder = (Order)__Usual.ToObject(nArgs >= 3 ? args[2] : __Usual._NIL);

        oSupplierSLE = AddField(0, 0, "LANG_SUPPLIER");
        oOrderSLE = AddField(0, 1, "LANG_ORDER");
        oAgreementSLE = AddField(0, 2, "LANG_AGREEMENT");
        oRoomSLE = AddField(0, 3, "LANG_ROOM");
        oArticleSLE = AddField(0, 4, "LANG_ARTICLE_NO");
        oBarCodeSLE = AddField(1, 0, "LANG_BARCODE");
        oSerialNoSLE = AddField(1, 1, "LANG_SERIAL_NO");
        oAltIDSLE = AddField(1, 2, "LANG_ALT_ID");
        oBimIDSLE = AddField(1, 3, "LANG_BIM_ID");
        // The pane opened from an order starts with that order's number as criterion.
        if (oOrder != null)
        {
            oOrderSLE.TextValue = oOrder.No;
        }

        __Array aStatus = ((ConsignationManager)oProject.ConsignationManager).ConsignationEquipmentStatusOptions;
        aStatusCBs = new __Array(new __Usual[0]);
        for (int i = 1; i <= (int)ALen(aStatus); i++)
        {
            AAdd(aStatusCBs, new CheckBox(this, -1, new Point(640, 5 + (i - 1) * 22), new Dimension(200, 20), aStatus[i - 1]));
        }
        oNotInConsignationCB = new CheckBox(this, -1, new Point(640, 5 + (int)ALen(aStatus) * 22), new Dimension(200, 20), Language.GetLang("LANG_NOT_IN_CONSIGNATION"));
        var oSearchPB = new PushButton(this, -1, new Point(5, 200), new Dimension(80, 22), Language.GetLang("LANG_SEARCH"));
        oSearchPB.HyperLabel = new HyperLabel(new __Symbol("Search"), Language.GetLang("LANG_SEARCH"));
    }

    private SingleLineEdit AddField(int nCol, int nRow, string cLang)
    {
        new FixedText(this, -1, new Point(5 + nCol * 320, 5 + nRow * 30), new Dimension(120, 20), Language.GetLang(cLang));
        return new SingleLineEdit(this, -1, new Point(130 + nCol * 320, 5 + nRow * 30), new Dimension(180, 20));
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void Search(params __Usual[] args)
    {
        ConsignationEquipmentFilter oFilter = new ConsignationEquipmentFilter();
        __Array aStatus = ((ConsignationManager)oProject.ConsignationManager).ConsignationEquipmentStatusOptions;

        oFilter.Supplier = AsString(oSupplierSLE.TextValue);
        oFilter.Order = AsString(oOrderSLE.TextValue);
        oFilter.Agreement = AsString(oAgreementSLE.TextValue);
        oFilter.Room = AsString(oRoomSLE.TextValue);
        oFilter.Article = AsString(oArticleSLE.TextValue);
        oFilter.BarCode = AsString(oBarCodeSLE.TextValue);
        oFilter.SerialNo = AsString(oSerialNoSLE.TextValue);
        oFilter.AltID = AsString(oAltIDSLE.TextValue);
        oFilter.BimID = AsString(oBimIDSLE.TextValue);
        for (int i = 1; i <= (int)ALen(aStatusCBs); i++)
        {
            oFilter.SetIncludeStatus(aStatus[i - 1], ((CheckBox)__Usual.ToObject(aStatusCBs[i - 1])).Checked);
        }
        oFilter.NotInConsignation = oNotInConsignationCB.Checked;
        oSearchWin.Search(oFilter);
    }
}

/// <summary>
/// Opens the consignation equipment search (ConsignationViewWindow.SearchConsignationEquipment)
/// through the dialog service, with the selected order as first criterion.
/// </summary>
public class ConsignationEquipmentSearchWindowStarter
{
    private Project oProject;
    private Order oOrder;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        return new ConsignationEquipmentSearchWindow(oParentPointer, oProject, oOrder);
    }

    public virtual void Start(Project oProject, Order oOrder)
    {
        this.oProject = oProject;
        this.oOrder = oOrder;
        VulcanDialogService.ShowDialog(new Func<IntPtr, IEnumerable<object>, IVulcanDialog>(BuildWindow));
    }
}
