using System;
using System.Collections.Generic;
using XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;
using Desktop.Common.Dialogs.Legacy;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

/// <summary>
/// Updates received consignation equipment from an Excel sheet (ConsignationExcelUpdaterDialogStarter).
/// A row is matched to the equipment of the locked orders by its bar code; status, comment and
/// received quantity are written to it and saved.
/// </summary>
public class ConsignationExcelUpdaterDialog : ExcelUpdaterDialog, IVulcanDialog
{
    public virtual EventHandler<int> DialogClosingEvent { get; set; }

    private SimpleImportAttribute oBarCodeAttribute;
    private Dictionary<string, ConsignationOrderEquipment> oEquipmentByBarCode;

    public ConsignationExcelUpdaterDialog(IntPtr oOwner, Project oProject) : base(oOwner, oProject, true)
    {
        Caption = Language.GetLang("LANG_UPDATE_CONSIGNATION_FROM_EXCEL");
    }

    public virtual void Focus()
    {
        @SetFocus();
    }

    public virtual IntPtr GetHandle()
    {
        return (IntPtr)this.@Handle();
    }

    public virtual string GetCaption()
    {
        return this.Caption;
    }

    public override __Usual EndDialog(params __Usual[] a)
    {
        var nResult = (a != null ? a.Length : 0) < 1 ? __Usual._NIL : a[0];
        if (DialogClosingEvent != null)
        {
            DialogClosingEvent(this, (Int32)nResult);
        }
        return base.EndDialog(nResult);
    }

    public override __Array BuildImportAttributes(params __Usual[] args)
    {
        oBarCodeAttribute = new SimpleImportAttribute(Language.GetLang("LANG_BARCODE"), new __Symbol("BARCODE"), "C", oProject);
        return new __Array(new __Usual[] {
            oBarCodeAttribute,
            new SimpleImportAttribute(Language.GetLang("LANG_STATUS"), new __Symbol("STATUS"), "C", oProject, ((ConsignationManager)oProject.ConsignationManager).ConsignationEquipmentStatusOptions),
            new SimpleImportAttribute(Language.GetLang("LANG_COMMENT"), new __Symbol("COMMENT"), "C", oProject),
            new SimpleImportAttribute(Language.GetLang("LANG_QUANTITY_RECEIVED"), new __Symbol("QUANTITY"), "N", oProject) });
    }

    public override bool BeforeImport(params __Usual[] args)
    {
        // The equipment of all locked orders, by bar code; equipment without one cannot be matched.
        oEquipmentByBarCode = new Dictionary<string, ConsignationOrderEquipment>();
        __Array aEquipment = ((ConsignationManager)oProject.ConsignationManager).GetEquipmentWithFilter(new ConsignationEquipmentFilter());
        for (int i = 1; i <= (int)ALen(aEquipment); i++)
        {
            var oEquipment = (ConsignationOrderEquipment)__Usual.ToObject(aEquipment[i - 1]);
            if (!Empty(oEquipment.BarCode))
            {
                oEquipmentByBarCode[oEquipment.BarCode] = oEquipment;
            }
        }
        return base.BeforeImport(args);
    }

    public override bool ImportRow(__Array aRowData, __Array aAttributes)
    {
        oLogger.CurrentRowAffected = false;
        string cBarCode = FromExcelToString(aRowData[oBarCodeAttribute.DataColInRow - 1]);
        if (Empty(cBarCode))
        {
            return true;
        }
        if (!oEquipmentByBarCode.TryGetValue(cBarCode, out var oEquipment))
        {
            oLogger.LogErr(Language.GetLang("LANG_BARCODE") + ": " + cBarCode);
            return true;
        }
        for (int i = 1; i <= (int)ALen(aAttributes); i++)
        {
            var oImportAttrib = (ImportAttribute)aAttributes[i - 1];
            if (oImportAttrib != oBarCodeAttribute && !oImportAttrib.ImportData(oEquipment, aRowData))
            {
                oLogger.LogErr(oImportAttrib.Name + ": " + cBarCode);
                return false;
            }
        }
        if (oEquipment.HasChanged)
        {
            if (!oEquipment.Save())
            {
                oLogger.LogErr(Language.GetLang("LANG_ERROR_SAVING") + ": " + cBarCode);
                return false;
            }
            ((ImportAndUpdateMsgLogger)oLogger).IncreaseUpdatedRows(1);
        }
        return true;
    }

    protected override MsgLoggerShowsMessagesBase CreateMsgLogger()
    {
        return new ImportAndUpdateMsgLogger(Language.GetLang("LANG_CONSIGNATION"));
    }

    protected override void InitializeAttributes(params __Usual[] args)
    {
    }
}
