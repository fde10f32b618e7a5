/*
 * Updates existing systems and components of a project from spreadsheet rows, matching each row to
 * an item by its classification number. Rows never create systems or components, but unknown
 * manufacturer or supplier names create new supplier records. BuildImportAttributes declares the
 * importable columns and sets up one field-data manager for system technical data and one for
 * component technical data. _ValidateImportAttributes then loads the systems, components and
 * lookup maps and resets the per-run duplicate maps, all of which ImportRow reads. ImportRow
 * applies each selected attribute, saves the item and its technical data, and counts updated items
 * in the logger.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;

/// <summary>
/// Uses inherited fields such as oProject, oLogger and oFieldDataManager. It assigns
/// oFieldDataManager, oWindowCache and cDynDataName itself in BuildImportAttributes.
/// </summary>
public class SystemAndComponentImporterDialog : ExcelUpdaterDialog, IVulcanDialog
{
    /// <summary>
    /// A separate manager built in the constructor for this dialog's project. It supplies all
    /// systems, the element status options and the contracts used for the lookup maps.
    /// </summary>
    private TdbManager oManager;
    /// <summary>
    /// Each of these fields holds the attribute instance created in BuildImportAttributes, so
    /// ImportRow recognises the special columns by reference equality rather than by name.
    /// </summary>
    private SimpleImportAttribute oAlternativeNumberAttribute;
    private SimpleImportAttribute oContractNumberAttribute;
    private SimpleImportAttribute oLocationAttribute;
    private SimpleImportAttribute oManufacturerAttribute;
    private SimpleImportAttribute oNumberAttribute;
    private SimpleImportAttribute oProductNameAttribute;
    private SimpleImportAttribute oQuantityAttribute;
    private SimpleImportAttribute oQuantityUnitAttribute;
    private SimpleImportAttribute oResponsibilityAttribute;
    private SimpleImportAttribute oStatusAttribute;
    private SimpleImportAttribute oSupplierAttribute;
    /// <summary>
    /// Keyed by component number and filled by LoadComponents with every component of the project.
    /// A row number found here, and not in oSystemMap, is updated as a component.
    /// </summary>
    private Dictionary<string, TdbComponent> oComponentMap;
    /// <summary>
    /// These lookup maps are keyed by the upper-cased name and hold the stored spelling, so a cell
    /// matches regardless of letter case and the stored spelling is what gets written.
    /// </summary>
    private Dictionary<string, string> oComponentStatusMap;
    private Dictionary<string, string> oContractMap;
    private Dictionary<string, string> oResponsibilityMap;
    private Dictionary<string, SupplierInfo> oSupplierMap;
    /// <summary>
    /// Keyed by system number. It is checked before oComponentMap, so a number present in both maps
    /// is treated as a system.
    /// </summary>
    private Dictionary<string, TdbSystem> oSystemMap;
    /// <summary>
    /// Numbers already updated in the current run; a second row with the same number is logged and
    /// skipped. Only the keys are used.
    /// </summary>
    private Dictionary<string, string> oDuplicateComponentMap;
    private Dictionary<string, string> oDuplicateSystemMap;
    /// <summary>
    /// Field-data manager for component technical data, paired with the inherited
    /// oFieldDataManager, which BuildImportAttributes sets to a system field-data manager.
    /// </summary>
    private FieldDataManager oOtherFieldDataManager;
    /// <summary>
    /// Component dynamic attributes keyed by AttributeStringId, used to route technical data
    /// columns to components.
    /// </summary>
    private Dictionary<string, DynamicImportAttribute> oOtherDynDataAttributeMap;
    /// <summary>
    /// Read once in the constructor as the inverse of the project's DisableTypeUnique setting. When
    /// true, a quantity above one marks the component as type unique.
    /// </summary>
    private bool lEnableComponentTypeUnique;

    #region interface IVulcanDialog
    /// <summary>
    /// Backing field for DialogClosingEvent. It is null when no handler is attached, and EndDialog
    /// then raises nothing.
    /// </summary>
    private EventHandler<int> eDialogClosingEvent;
    public virtual EventHandler<int> DialogClosingEvent
    {
        get { return eDialogClosingEvent; }
        set { eDialogClosingEvent = value; }
    }

    public virtual void Focus()
    {
        base.SetFocus();
    }

    public virtual IntPtr GetHandle()
    {
        return (IntPtr)this.Handle();
    }

    public virtual string GetCaption()
    {
        return this.Caption;
    }

    #endregion
    /// <summary>
    /// Takes the result from the first argument, or NIL when none is passed, and converts it to int
    /// for the event. It raises DialogClosingEvent with this dialog as sender, and only after that
    /// lets the base close the dialog with the unchanged value.
    /// </summary>
    [ClipperCallingConvention(new string[] { "nResult" })]
    public override __Usual EndDialog(params __Usual[] args)
    {
        __Usual nResult = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
        int nResultValue = (int)nResult;
        if (eDialogClosingEvent != null)
        {
            eDialogClosingEvent.Invoke(this, nResultValue);
        }

        return base.EndDialog(new __Usual[] { nResult });
    }

    /// <summary>
    /// Enables matched fields and sets the localized caption. It then creates a TdbManager for the
    /// project and reads the type-unique setting from the project's own TdbManager, which is cast
    /// to TdbManager.
    /// </summary>
    public SystemAndComponentImporterDialog(IntPtr oOwner, Project oProject)
        : base(oOwner, oProject, true)
    {
        lEnableMatchedFields = true;

        this.Caption = Languages.Language.GetLang("LANG_UPDATE_SYSTEMS_AND_COMPONENTS_FROM_EXCEL");
        this.oManager = new TdbManager(new __Usual(oProject));

        lEnableComponentTypeUnique = !((TdbManager)oProject.TdbManager).DisableTypeUnique;
    }

    /// <summary>
    /// Returns thirteen attributes in a fixed order; only the classification number is mandatory
    /// and only quantity is typed as integer. Name and Description are not kept in fields, so
    /// ImportRow imports them through their own ImportData, and so does Location. As side effects,
    /// it sets the window cache, both field-data managers and the caption for technical data
    /// columns.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public override __Array BuildImportAttributes(params __Usual[] args)
    {
        __Array aAttribs = new __Array(new __Usual[0]);
        // Both stay null and are passed as the optional last argument of two attributes.
        __Array aRow = null, aSupplierAttribs = null;
        SimpleImportAttribute oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_MIDAFEN_CLASSIFICATION_NUMBER"), new __Symbol("NUMBER"), "C", oProject);
        oAttrib.IsMandatory = true;

        AAdd(aAttribs, new __Usual(oAttrib));
        // Kept so ImportRow can read the row's id column and skip this attribute in its attribute
        // loop.
        oNumberAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_NAME"), new __Symbol("NAME"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_RESPONSIBILITY"), new __Symbol("RESPONSIBILITY"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oResponsibilityAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_CONTRACT"), new __Symbol("CONTRACTNO"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oContractNumberAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_STATUS"), new __Symbol("STATUS"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oStatusAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_QUANTITY"), new __Symbol("QUANTITY"), "I", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oQuantityAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_UNIT"), new __Symbol("QUANTITYUNIT"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oQuantityUnitAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_LOCATION"), new __Symbol("LOCATIONDESCRIPTION"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oLocationAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_DESCRIPTION"), new __Symbol("DESCRIPTION"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_ALTERNATIVE_TRADE_NO"), new __Symbol("TYPE"), "C", oProject, aRow);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oAlternativeNumberAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_PRODUCT_NAME"), new __Symbol("OWNER"), "C", oProject, aSupplierAttribs);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oProductNameAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_MANUFACTURER"), new __Symbol("MANUFACTURERNAME"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oManufacturerAttribute = oAttrib;

        oAttrib = new SimpleImportAttribute(Languages.Language.GetLang("LANG_SUPPLIER"), new __Symbol("SUPPLIERNAME"), "C", oProject);
        oAttrib.IsMandatory = false;
        AAdd(aAttribs, new __Usual(oAttrib));
        oSupplierAttribute = oAttrib;

        // These are set here rather than in the constructor. LoadOtherDynDataAttributeMap, called
        // later from _ValidateImportAttributes, reads oWindowCache and oOtherFieldDataManager.
        oWindowCache = this.oProject.MidafenWindowCache;
        oFieldDataManager = new TdbSystemFieldDataManager(this.oProject);
        oOtherFieldDataManager = new TdbComponentFieldDataManager(this.oProject);

        cDynDataName = Languages.Language.GetLang("LANG_TECHNICAL_DATA");
        return aAttribs;
    }

    /// <summary>
    /// Handles one row. It returns false after logging an error when an attribute, lookup or save
    /// fails. It returns true both when the row was saved and when it was skipped after logging (no
    /// edit permission, repeated number, unknown number, missing component attribute). Attribute
    /// columns are 1-based, hence the DataColInRow - 1 index used throughout.
    /// </summary>
    public override bool ImportRow(__Array aRowData, __Array aAttributes)
    {
        ImportAttribute oAttr;
        SupplierInfo oSuppInfo;

        TdbSystem oSys = null;
        TdbComponent oComp = null;

        bool lHasChanged, lSaveDynData = false, lEmpty = false;
        bool lUpdateSystem = false, lUpdateComp = false;
        string cAttrName, cSupplier, cContract, cResponsibility, cId;
        int nIndex, nAttrCount, nQuantity;
        string cValue;
        SaveResult oFeedBack;

        lHasChanged = false;
        lUpdateSystem = false;
        lUpdateComp = false;

        // Reset for each row. It is set later only when technical data produced new data, and it
        // is read at the end to decide whether the row counts as an update.
        oLogger.CurrentRowAffected = false;

        // A row whose number cell is empty is skipped silently, with no log entry.
        cId = Library_XSharp.Functions.FromExcelToString(aRowData[oNumberAttribute.DataColInRow - 1]);
        if (Empty(cId))
        {
            return true;
        }

        // The matched item must be editable and must not have been updated earlier in this run.
        // Either failure logs and skips the row but lets the import go on.
        if (oSystemMap.ContainsKey(cId))
        {
            lUpdateSystem = true;
            oSys = oSystemMap[cId];
            if (!oSys.Editable)
            {
                oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_NO_PERMISSION_TO_EDIT_SYSTEM"), cId));
                return true;
            }

            // Duplicate check
            if (oDuplicateSystemMap.ContainsKey(cId))
            {
                oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_SYSTEM_HAS_ALREADY_BEEN_UPDATED"), cId));
                return true;
            }
            else
            {
                oDuplicateSystemMap.Add(cId, cId);
            }
        }
        else if (oComponentMap.ContainsKey(cId))
        {
            lUpdateComp = true;
            oComp = oComponentMap[cId];
            if (!oComp.Editable)
            {
                oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_NO_PERMISSION_TO_EDIT_COMPONENT"), cId));
                return true;
            }

            // Duplicate check
            if (oDuplicateComponentMap.ContainsKey(cId))
            {
                oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_COMPONENT_HAS_ALREADY_BEEN_UPDATED"), cId));
                return true;
            }
            else
            {
                oDuplicateComponentMap.Add(cId, cId);
            }
        }
        else
        {
            /*
            Class number was not found in system or component map.
            This means that the class number does not exist in Midafen
            or that it does exist but is not allocated towards the
            current project.
            */
            oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_NUMBER_DOES_NOT_BELONG_TO_SYSTEM_OR_COMPONENT"), Languages.Language.GetLang("LANG_NO"), cId));
            return true;
        }

        // Scans for any dynamic attribute among the selected ones. If there is one, the matching
        // field-data manager gets this row's item, so SaveOptimized at the end writes to that
        // item.
        bool lHasDynamicAttribute = false;
        for (int nScan = 0; nScan < (int)ALen(aAttributes); nScan++)
        {
            if (IsInstanceOf(__Usual.ToObject(aAttributes[nScan]), "DynamicImportAttribute"))
            {
                lHasDynamicAttribute = true;
                break;
            }
        }

        if (lHasDynamicAttribute)
        {
            lSaveDynData = true;
            // lEmpty means the item has not yet been saved ahead of its technical data; the first
            // dynamic attribute clears it.
            lEmpty = true;

            if (lUpdateSystem)
            {
                oFieldDataManager.Item = oSys;
            }
            else
            {
                oOtherFieldDataManager.Item = oComp;
            }
        }

        nAttrCount = (int)ALen(aAttributes);

        for (nIndex = 1; nIndex <= nAttrCount; nIndex++)
        {
            oAttr = (ImportAttribute)__Usual.ToObject(aAttributes[nIndex - 1]);

            // The number attribute only identifies the row and is never written back.
            if (oAttr != oNumberAttribute)
            {
                // *** Technical data ***
                if (IsInstanceOfUsual(new __Usual(oAttr), "DYNAMICIMPORTATTRIBUTE"))
                {
                    // Before the first dynamic attribute, the item is saved once, so values set by
                    // earlier attributes are stored before technical data is imported. The
                    // lHasChanged taken here is overwritten by the final save block.
                    if (lEmpty)
                    {
                        lEmpty = false;
                        if (lUpdateSystem)
                        {
                            lHasChanged = oSys.HasChanged;
                            if (!oSys.Save())
                            {
                                oLogger.LogErr(Languages.Language.GetLang("LANG_ERROR_SAVING_SYSTEM"));
                                return false;
                            }
                        }
                        else
                        {
                            lHasChanged = oComp.HasChanged;
                            if (!oComp.Save())
                            {
                                oLogger.LogErr(Languages.Language.GetLang("LANG_ERROR_SAVING_COMPONENT"));
                                return false;
                            }
                        }
                    }

                    // For a system, the selected dynamic attribute imports directly into it.
                    if (lUpdateSystem)
                    {
                        if (!oAttr.ImportData(oSys, aRowData))
                        {
                            oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_COULD_NOT_IMPORT_ATTRIBUTE_FOR_SYSTEM"), oAttr.Name, oSys.Number));
                            return false;
                        }
                        continue;
                    }
                    else if (lUpdateComp)
                    {
                        // For a component, the attribute with the same AttributeStringId from
                        // oOtherDynDataAttributeMap is used instead, after copying the column
                        // position and marking it included. If none exists, the row is logged and
                        // ImportRow returns true with the rest of the row left unapplied.
                        cAttrName = oAttr.AttributeStringId;

                        DynamicImportAttribute oDynAttrOther;
                        if (!oOtherDynDataAttributeMap.TryGetValue(cAttrName, out oDynAttrOther) || oDynAttrOther == null)
                        {
                            oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_COULD_NOT_FIND_DYNAMIC_IMPORT_ATTRIBUTE"), cAttrName, oComp.Number));
                            return true;
                        }

                        oDynAttrOther.IncludeInImport = true;
                        oDynAttrOther.DataCol = oAttr.DataCol;
                        oDynAttrOther.ColOffset = oAttr.ColOffset;
                        oDynAttrOther.CheckIfDataColumnIsValid();

                        if (!oDynAttrOther.ImportData(oComp, aRowData))
                        {
                            oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_COULD_NOT_IMPORT_ATTRIBUTE_FOR_COMPONENT"), oAttr.Name, oComp.Number));
                            return false;
                        }
                        continue;
                    }
                }

                // *** General ***
                if (oAttr == oResponsibilityAttribute)
                {
                    // An empty cell clears the responsibility. Otherwise the upper-cased text must
                    // be a key of oResponsibilityMap; for example, a cell "abc" finds an entry
                    // stored as "Abc" and writes "Abc". An unknown value fails the row.
                    if (Empty(aRowData[oAttr.DataColInRow - 1]))
                    {
                        if (lUpdateSystem)
                        {
                            oSys.Responsibility = "";
                        }
                        else
                        {
                            oComp.Responsibility = "";
                        }
                        continue;
                    }
                    else
                    {
                        cResponsibility = AsString(aRowData[oAttr.DataColInRow - 1]);
                        cResponsibility = cResponsibility.ToUpper();

                        if (oResponsibilityMap.ContainsKey(cResponsibility))
                        {
                            cValue = oResponsibilityMap[cResponsibility];
                            if (lUpdateSystem)
                            {
                                oSys.Responsibility = cValue;
                            }
                            else
                            {
                                oComp.Responsibility = cValue;
                            }
                            continue;
                        }
                        else
                        {
                            oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_RESPONSIBILITY_IS_INVALID"), cResponsibility));
                            return false;
                        }
                    }
                }

                // An empty cell becomes the empty key, so it is accepted only if oContractMap
                // holds an empty key, and LoadContracts adds none of its own. Any value not found
                // fails the row.
                if (oAttr == oContractNumberAttribute)
                {
                    if (Empty(aRowData[oAttr.DataColInRow - 1]))
                    {
                        cContract = string.Empty;
                    }
                    else
                    {
                        cContract = AsString(aRowData[oAttr.DataColInRow - 1]);
                        cContract = cContract.ToUpper();
                    }

                    if (oContractMap.ContainsKey(cContract))
                    {
                        cValue = oContractMap[cContract];
                        if (lUpdateSystem)
                        {
                            oSys.ContractNo = cValue;
                        }
                        else
                        {
                            oComp.ContractNo = cValue;
                        }
                        continue;
                    }
                    else
                    {
                        oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_CONTRACT_NUMBER_IS_INVALID"), cContract));
                        return false;
                    }
                }

                // Unlike the contract map, the status map always holds an empty key (see
                // LoadComponentStatuses), so an empty status cell clears the status instead of
                // failing.
                string cStatus = string.Empty;
                if (oAttr == oStatusAttribute)
                {
                    if (Empty(aRowData[oAttr.DataColInRow - 1]))
                    {
                        cStatus = string.Empty;
                    }
                    else
                    {
                        cStatus = AsString(aRowData[oAttr.DataColInRow - 1]);
                        cStatus = cStatus.ToUpper();
                    }

                    if (oComponentStatusMap.ContainsKey(cStatus))
                    {
                        cValue = oComponentStatusMap[cStatus];
                        if (lUpdateSystem)
                        {
                            oSys.Status = cValue;
                        }
                        else
                        {
                            oComp.Status = cValue;
                        }
                        continue;
                    }
                    else
                    {
                        oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_COMPONENT_STATUS_IS_INVALID"), cStatus));
                        return false;
                    }
                }

                // Quantity, unit, product name and alternative number apply only to components;
                // for a system these columns are passed over without a message.
                if (oAttr == oQuantityAttribute)
                {
                    if (!lUpdateSystem)
                    {
                        cValue = AsString(aRowData[oAttr.DataColInRow - 1]);
                        double dValue;
                        if (Empty(cValue))
                        {
                            nQuantity = 0;
                        }
                        else if (double.TryParse(cValue, out dValue))
                        {
                            nQuantity = (int)dValue;
                        }
                        else
                        {
                            nQuantity = -1;
                        }
                        // A negative value or text that cannot be parsed (-1) logs an error and
                        // fails the row. The double is truncated toward zero, e.g. "2.7" gives
                        // 2. Parsing uses the current culture.
                        if (nQuantity < 0)
                        {
                            oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_QUANTITY_IS_INVALID"), cValue));
                            return false;
                        }
                        // If the number of components is changed to be larger than one we set the MIDAFEN property "IsTypeUnique" to true
                        if (lEnableComponentTypeUnique && nQuantity > 1 && !oComp.IsTypeUnique)
                        {
                            oComp.IsTypeUnique = true;
                        }
                        oComp.Quantity = nQuantity;
                    }
                }
                else if (oAttr == oQuantityUnitAttribute)
                {
                    if (!lUpdateSystem)
                    {
                        if (Empty(aRowData[oAttr.DataColInRow - 1]))
                        {
                            oComp.QuantityUnit = "";
                        }
                        else
                        {
                            cValue = AsString(aRowData[oAttr.DataColInRow - 1]);
                            oComp.QuantityUnit = cValue;
                        }
                    }
                }
                else if (oAttr == oProductNameAttribute)
                {
                    if (!lUpdateSystem)
                    {
                        // A standard component keeps its product name; a warning is logged and the
                        // row goes on.
                        if (oComp.IsStandardComponent)
                        {
                            oLogger.LogWarning(string.Format(Languages.Language.GetLang("LANG_UNABLE_TO_IMPORT_ATTRIBUTE_FOR_STANDARD_COMPONENT"), oComp.Number, oAttr.Name));
                        }
                        else if (Empty(aRowData[oAttr.DataColInRow - 1]))
                        {
                            oComp.ProductName = "";
                        }
                        else
                        {
                            cValue = AsString(aRowData[oAttr.DataColInRow - 1]);
                            oComp.ProductName = cValue;
                        }
                    }
                }
                else if (oAttr == oAlternativeNumberAttribute)
                {
                    if (!lUpdateSystem)
                    {
                        if (oComp.IsStandardComponent)
                        {
                            oLogger.LogWarning(string.Format(Languages.Language.GetLang("LANG_UNABLE_TO_IMPORT_ATTRIBUTE_FOR_STANDARD_COMPONENT"), oComp.Number, oAttr.Name));
                        }
                        else if (Empty(aRowData[oAttr.DataColInRow - 1]))
                        {
                            oComp.AlternativeNo = "";
                        }
                        else
                        {
                            cValue = AsString(aRowData[oAttr.DataColInRow - 1]);
                            oComp.AlternativeNo = cValue;
                        }
                    }
                }
                else if (oAttr == oManufacturerAttribute)
                {
                    // Manufacturer and supplier work alike. A standard component is left unchanged
                    // with a warning, an empty cell sets the id to 0, and any other name is
                    // matched case-insensitively through oSupplierMap.
                    if (lUpdateComp && oComp.IsStandardComponent)
                    {
                        oLogger.LogWarning(string.Format(Languages.Language.GetLang("LANG_UNABLE_TO_IMPORT_ATTRIBUTE_FOR_STANDARD_COMPONENT"), oComp.Number, oAttr.Name));
                    }
                    else if (Empty(aRowData[oAttr.DataColInRow - 1]))
                    {
                        if (lUpdateSystem)
                        {
                            oSys.ManufacturerId = 0;
                        }
                        else
                        {
                            oComp.ManufacturerId = 0;
                        }
                    }
                    else
                    {
                        // A name not in the map creates a supplier with the cell's original
                        // spelling. CreateNewSupplier adds it to the map, so "Acme" in one row and
                        // "ACME" in a later row share that one new supplier.
                        cSupplier = AsString(aRowData[oAttr.DataColInRow - 1]);
                        cSupplier = cSupplier.ToUpper();
                        if (oSupplierMap.ContainsKey(cSupplier))
                        {
                            oSuppInfo = oSupplierMap[cSupplier];
                        }
                        else
                        {
                            // New supplier
                            oSuppInfo = CreateNewSupplier((string)aRowData[oAttr.DataColInRow - 1]);
                        }
                        if (lUpdateSystem)
                        {
                            oSys.ManufacturerId = oSuppInfo.Id;
                        }
                        else
                        {
                            oComp.ManufacturerId = oSuppInfo.Id;
                        }
                    }
                }
                else if (oAttr == oSupplierAttribute)
                {
                    if (lUpdateComp && oComp.IsStandardComponent)
                    {
                        oLogger.LogWarning(string.Format(Languages.Language.GetLang("LANG_UNABLE_TO_IMPORT_ATTRIBUTE_FOR_STANDARD_COMPONENT"), oComp.Number, oAttr.Name));
                    }
                    else if (Empty(aRowData[oAttr.DataColInRow - 1]))
                    {
                        if (lUpdateSystem)
                        {
                            oSys.SupplierId = 0;
                        }
                        else
                        {
                            oComp.SupplierId = 0;
                        }
                    }
                    else
                    {
                        // Same lookup and creation as for the manufacturer, but it writes
                        // SupplierId.
                        cSupplier = AsString(aRowData[oAttr.DataColInRow - 1]);
                        cSupplier = cSupplier.ToUpper();
                        if (oSupplierMap.ContainsKey(cSupplier))
                        {
                            oSuppInfo = oSupplierMap[cSupplier];
                        }
                        else
                        {
                            // New supplier
                            oSuppInfo = CreateNewSupplier((string)aRowData[oAttr.DataColInRow - 1]);
                        }
                        if (lUpdateSystem)
                        {
                            oSys.SupplierId = oSuppInfo.Id;
                        }
                        else
                        {
                            oComp.SupplierId = oSuppInfo.Id;
                        }
                    }
                }
                else
                {
                    // Every other attribute
                    if (lUpdateSystem)
                    {
                        // Name, Description, Location and any attribute not handled above import
                        // through the attribute's own ImportData.
                        if (!oAttr.ImportData(oSys, aRowData))
                        {
                            oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_COULD_NOT_IMPORT_ATTRIBUTE_FOR_SYSTEM"), oAttr.Name, oSys.Number));
                            return false;
                        }
                    }
                    else
                    {
                        if (lUpdateComp)
                        {
                            if (!oAttr.ImportData(oComp, aRowData))
                            {
                                oLogger.LogErr(string.Format(Languages.Language.GetLang("LANG_COULD_NOT_IMPORT_ATTRIBUTE_FOR_COMPONENT"), oAttr.Name, oComp.Number));
                                return false;
                            }
                        }
                    }
                }
            }
        }

        // Save system or component
        if (lUpdateSystem)
        {
            // HasChanged is read before Save. The row counts as an updated system when this flag
            // or the new-technical-data flag is set.
            lHasChanged = oSys.HasChanged;
            if (!oSys.Save())
            {
                oLogger.LogErr(Languages.Language.GetLang("LANG_ERROR_SAVING_SYSTEM"));
                return false;
            }

            // Save technical data
            if (lSaveDynData)
            {
                // SaveOptimized must report NoChanges or NewData. Any other result logs an error
                // and fails the row, even though the system itself has already been saved.
                oFeedBack = oFieldDataManager.SaveOptimized();
                if (oFeedBack != SaveResult.NoChanges)
                {
                    if (oFeedBack == SaveResult.NewData)
                    {
                        oLogger.CurrentRowAffected = true;
                    }
                    else
                    {
                        oLogger.LogErr(Languages.Language.GetLang("LANG_ERROR_SAVING_FIELD"));
                        return false;
                    }
                }
            }

            if (lHasChanged || oLogger.CurrentRowAffected)
            {
                ((SystemAndComponentUpdateMsgLogger)this.oLogger).IncreaseUpdatedSystems(1);
            }
        }
        else
        {
            // Same steps as for a system, using the component field-data manager and the component
            // counter.
            lHasChanged = oComp.HasChanged;
            if (!oComp.Save())
            {
                oLogger.LogErr(Languages.Language.GetLang("LANG_ERROR_SAVING_COMPONENT"));
                return false;
            }

            // Save technical data
            if (lSaveDynData)
            {
                oFeedBack = oOtherFieldDataManager.SaveOptimized();
                if (oFeedBack != SaveResult.NoChanges)
                {
                    if (oFeedBack == SaveResult.NewData)
                    {
                        oLogger.CurrentRowAffected = true;
                    }
                    else
                    {
                        oLogger.LogErr(Languages.Language.GetLang("LANG_ERROR_SAVING_FIELD"));
                        return false;
                    }
                }
            }

            if (lHasChanged || oLogger.CurrentRowAffected)
            {
                ((SystemAndComponentUpdateMsgLogger)this.oLogger).IncreaseUpdatedComponents(1);
            }
        }

        return true;
    }

    /// <summary>
    /// Takes no action after an import, whether it was committed or not.
    /// </summary>
    public override void NotifyImportDone(bool lCommitted)
    {
    }

    /// <summary>
    /// Builds every lookup map that ImportRow reads and resets the duplicate maps, so each run
    /// starts with no numbers marked as updated; this happens whatever the base validation returns.
    /// LoadOtherDynDataAttributeMap depends on the managers set in BuildImportAttributes and on
    /// oLogger.
    /// </summary>
    public override bool _ValidateImportAttributes(__Array aAttribs)
    {
        bool lSuccess;

        lSuccess = base._ValidateImportAttributes(aAttribs);

        this.LoadSystems();
        this.LoadComponents();

        this.LoadComponentStatuses();
        this.LoadContracts();
        this.LoadResponsibilities();
        this.LoadSuppliers();

        this.oDuplicateComponentMap = new Dictionary<string, string>();
        this.oDuplicateSystemMap = new Dictionary<string, string>();
        this.LoadOtherDynDataAttributeMap();

        return lSuccess;
    }

    /// <summary>
    /// ImportRow casts oLogger to SystemAndComponentUpdateMsgLogger to count updates, which relies
    /// on this override creating that type.
    /// </summary>
    protected override MsgLoggerShowsMessagesBase CreateMsgLogger()
    {
        return new SystemAndComponentUpdateMsgLogger(Languages.Language.GetLang("LANG_SYSTEMS_AND_COMPONENTS_WERE_UPDATED"));
    }

    /// <summary>
    /// Left empty; the attributes are created in BuildImportAttributes.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    protected override void InitializeAttributes(params __Usual[] args)
    {
    }

    /// <summary>
    /// Saves a new supplier with the given name, registers it in oSupplierMap under its upper-cased
    /// name and returns its id and name. Callers pass the cell's original text, not the upper-cased
    /// key.
    /// </summary>
    private SupplierInfo CreateNewSupplier(string cName)
    {
        Supplier oSupplier = new Supplier(new __Usual(this.oProject));
        oSupplier.Name = cName;
        oSupplier.Save();

        SupplierInfo oSuppInfo = new SupplierInfo(oSupplier.ID, oSupplier.Name);
        oSupplierMap.Add(oSuppInfo.Name.ToUpper(), oSuppInfo);
        return oSuppInfo;
    }

    /// <summary>
    /// Loads all components of the project with one query and keys them by number, with Load
    /// filling each component from the current row. If the query fails, the map stays empty and no
    /// row can match a component. Component numbers have to be unique, because Dictionary.Add
    /// throws on a repeated key.
    /// </summary>
    private void LoadComponents()
    {
        oComponentMap = new Dictionary<string, TdbComponent>();
        // The editable column is computed for each row by can_user_edit_in_tdb_contract.
        // document_count adds the component's own files to those of its standard component, with
        // COALESCE turning a missing side of the full outer join into 0. The project number is
        // bound to the "?" parameter.
        SQLQuery oQuery = new SQLQuery(" SELECT c.*, cl.name AS classification_name, sys.location, " +
            "sup.name AS supplier_name, sup.organization_no AS supplier_org_no, " +
            "m.name AS manufacturer_name, m.organization_no AS manufacturer_org_no, " +
            "r.room_func_no, r.arcitect_no, r.user_room_no, r.name AS room_name, r.description AS room_description, " +
            "can_user_edit_in_tdb_contract(c.contract_no, c.project_id) AS editable, " +
            "contr.no || ' - ' || contr.name as contract_text,  " +
            "std.name AS std_name, " +
            "std_man.name::text AS std_manufacturer_name, " +
            "std_man.organization_no::text AS std_manufacturer_org_no, " +
            "std_sup.name::text AS std_supplier_name, " +
            "std_sup.organization_no::text AS std_supplier_org_no, " +
            "std.product_name AS std_product_name, " +
            "std.alternative_no AS std_alternative_no, " +
            "file_count.file_count AS document_count  " +
            "FROM tdb_component c JOIN tdb_system sys ON (c.system = sys.id)  " +
            "LEFT JOIN room r ON (r.id=c.room_id) " +
            "LEFT JOIN supplier sup ON sup.supplier_id=c.supplier " +
            "LEFT JOIN supplier m ON m.supplier_id=c.manufacturer " +
            "LEFT JOIN tdb_contract contr ON (contr.no = c.contract_no AND contr.project_id = c.project_id) " +
            "LEFT JOIN tdb_standard_component std ON std.id=c.standard_component_id " +
            "LEFT JOIN supplier std_sup ON std_sup.supplier_id=std.supplier " +
            "LEFT JOIN supplier std_man ON std_man.supplier_id=std.manufacturer " +
            "LEFT JOIN (SELECT component_id as item_id, COALESCE(unique_files.files, 0) + COALESCE(std_files.files, 0) AS file_count " +
            "FROM (SELECT m.component_id AS component_id, count(fileid) AS files " +
            "FROM tdb_component_file_map m " +
            "GROUP BY 1) AS unique_files " +
            "FULL OUTER JOIN (SELECT std_comp.id AS component_id, count(fileid) AS files " +
            "FROM tdb_component std_comp " +
            "JOIN tdb_standard_component_file_map m ON (m.component_id = std_comp.standard_component_id) " +
            "GROUP BY 1) AS std_files USING (component_id)) AS file_count ON (file_count.item_id = c.id)" +
            ", tdb_component_classification cl  " +
            "WHERE (cl.classification=c.classification)  " +
            "AND c.project_id = ? ORDER BY component_number",
            new __Array(new __Usual[] { oProject.Number }),
            new __Array(new __Usual[] { false }));

        if (!oQuery.Success)
        {
            return;
        }

        // Load reads the current row of the query, after which Skip moves to the next one.
        while (!oQuery.EOF)
        {
            TdbComponent oComp = new TdbComponent(oQuery.FieldGetIntByName("id"), oProject);
            oComp.Load(oQuery);
            oComponentMap.Add(oComp.Number, oComp);
            oQuery.Skip(1);
        }
        oQuery.Close();
    }

    /// <summary>
    /// Maps each element status option, upper-cased, to its stored spelling; for example, a cell
    /// "active" finds an option stored as "Active". The empty key added last lets an empty status
    /// cell clear the status.
    /// </summary>
    private void LoadComponentStatuses()
    {
        oComponentStatusMap = new Dictionary<string, string>();
        // Load element statuses
        __Array aStatus = this.oManager.ElementStatusOptions;
        string cValue = "";
        for (int nIndex = 1; nIndex <= (int)ALen(aStatus); nIndex++)
        {
            cValue = (string)aStatus[nIndex - 1];
            oComponentStatusMap.Add(cValue.ToUpper(), cValue);
        }
        oComponentStatusMap.Add(string.Empty, string.Empty);
    }

    /// <summary>
    /// Uses the second element of each contract entry as the contract number and keys it
    /// upper-cased. Unlike the status map, no empty key is added here.
    /// </summary>
    private void LoadContracts()
    {
        oContractMap = new Dictionary<string, string>();
        __Array aContracts = this.oManager.Contracts;
        string cValue = "";
        for (int nIndex = 1; nIndex <= (int)ALen(aContracts); nIndex++)
        {
            __Array aContract = (__Array)aContracts[nIndex - 1];
            cValue = (string)aContract[1];
            oContractMap.Add(cValue.ToUpper(), cValue);
        }
    }

    /// <summary>
    /// Builds the component dynamic attributes from the window cache and the component field-data
    /// manager, and gives each one the dialog's logger. ImportRow uses these for component
    /// technical data, setting their columns on each row.
    /// </summary>
    private void LoadOtherDynDataAttributeMap()
    {
        oOtherDynDataAttributeMap = new Dictionary<string, DynamicImportAttribute>();
        __Array aAttributes = DynamicImportAttributeBuilder.Build(this.oWindowCache, this.oOtherFieldDataManager, this.oProject);
        for (int nIndex = 1; nIndex <= (int)ALen(aAttributes); nIndex++)
        {
            DynamicImportAttribute oAttribute = (DynamicImportAttribute)__Usual.ToObject(aAttributes[nIndex - 1]);
            oAttribute.Logger = this.oLogger;
            this.oOtherDynDataAttributeMap.Add(oAttribute.AttributeStringId, oAttribute);
        }
    }

    /// <summary>
    /// Same shape as LoadContracts, reading the second element of each project responsibility
    /// entry.
    /// </summary>
    private void LoadResponsibilities()
    {
        oResponsibilityMap = new Dictionary<string, string>();
        __Array aResponsibility = this.oProject.ArticleResponsibility;
        string cValue = "";
        for (int nIndex = 1; nIndex <= (int)ALen(aResponsibility); nIndex++)
        {
            __Array aEntry = (__Array)aResponsibility[nIndex - 1];
            cValue = (string)aEntry[1];
            oResponsibilityMap.Add(cValue.ToUpper(), cValue);
        }
    }

    /// <summary>
    /// Loads every supplier, not only those used in the project, keyed by upper-cased name. When
    /// names differ only in letter case, the first row returned is kept and later ones are dropped.
    /// A failed query leaves the map empty, and every named manufacturer or supplier then creates a
    /// new supplier.
    /// </summary>
    private void LoadSuppliers()
    {
        oSupplierMap = new Dictionary<string, SupplierInfo>();
        #region DEFINES
        SQLQuery oQuery = new SQLQuery("SELECT supplier_id AS id, name FROM supplier ORDER BY name", new __Array(new __Usual[0]));
        int nId;
        string cName;
        #endregion

        if (!oQuery.Success)
        {
            return;
        }

        while (!oQuery.EOF)
        {
            nId = oQuery.FieldGetIntByName("id");
            cName = oQuery.FieldGetStringByName("name");

            if (!oSupplierMap.ContainsKey(cName.ToUpper()))
            {
                oSupplierMap.Add(cName.ToUpper(), new SupplierInfo(nId, cName));
            }

            oQuery.Skip(1);
        }
        oQuery.Close();
    }

    /// <summary>
    /// Keys every system from the manager by its Number property, read late-bound through IVarGet.
    /// A repeated number makes Dictionary.Add throw.
    /// </summary>
    private void LoadSystems()
    {
        oSystemMap = new Dictionary<string, TdbSystem>();
        foreach (object oSys in this.oManager.GetAllSystems())
        {
            oSystemMap.Add((string)IVarGet(oSys, "Number"), (TdbSystem)oSys);
        }
    }
}
