/*
 * Shows database records in a list view whose columns are described by parallel arrays of field
 * specifications, captions, widths and type codes, and lets the user open, edit, copy, delete and
 * export them. BuildListView creates one column per caption plus a hidden zero-width column for
 * the record object. _BuildListViewItem then fills each row by asking GetDBRecordVal for every
 * column's value and formatting it by its type code. Properties edits one record through either a
 * dialog of bound GUI elements or a generic value dialog built from the same arrays. The arrays
 * should be set before the list view is built, and entry i of each one describes the same column.
 */
using XSharp;
using VO;
using VOWin32APILibrary;
using Languages;
using Library_XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using static VOWin32APILibrary.Functions;
using Symbol = XSharp.__Symbol;
#pragma warning disable RCS1138, RCS1090, RCS1163, RCS1042, RCS1027, IDE1005, IDE0008, IDE0044, IDE1006
public partial class DBRecordListWindow : DBRecordListWindowCommon
{
    /// <summary>
    /// Each entry is a field name string or an array that GetDBRecordVal reads: either a code, an
    /// access returning another record and a field name on that record, or a code, a method symbol
    /// and its argument.
    /// </summary>
    protected __Array aListViewColumFields;
    protected __Array aListViewColumNames;
    protected __Array aListViewColumWidth;
    /// <summary>
    /// The codes compared are "I", "N" and "Price" for formatting, plus "R" and "IP" for alignment.
    /// Any other code falls back to plain text.
    /// </summary>
    protected __Array aListViewColumType;
    /// <summary>
    /// When true, Delete does nothing and the array-based properties dialog opens read-only.
    /// </summary>
    protected bool lReadOnly;

    public DBRecordListWindow()
    {
    }

    public DBRecordListWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, string cListHeader = null)
        : base(oOwner, oProject, cListHeader)
    {
    }
    public virtual __Array ListViewColumFields
    {
        set
        {
            aListViewColumFields = value;
        }
    }
    public virtual __Array ListViewColumNames
    {
        get
        {
            return aListViewColumNames;
        }
        set
        {
            aListViewColumNames = value;
        }
    }
    public virtual __Array ListViewColumType
    {
        get
        {
            return aListViewColumType;
        }
        set
        {
            aListViewColumType = value;
        }
    }
    public virtual __Array ListViewColumWidth
    {
        set
        {
            aListViewColumWidth = value;
        }
    }
    public virtual bool ReadOnly
    {
        get
        {
            return lReadOnly;
        }
        set
        {
            lReadOnly = value;
        }
    }
    /// <summary>
    /// Reads each configured field from the record by name into aVal, in column order, and passes
    /// the captions, type codes and values to DynamicGUIDialog. On result 1 it writes the edited
    /// values back to the same fields in the same order and saves. Any other result returns null
    /// and leaves the record unchanged. Field entries must be strings here, because String2Symbol
    /// is applied to them directly.
    /// </summary>
    public virtual Torvoza.Galtenix.Classes.DBRecord __PropertiesUsingArrays(Torvoza.Galtenix.Classes.DBRecord oItem)
    {
        DynamicGUIDialog oDynDialog;
        __Array aNewValues;
        __Array aVal;
        var nCols = ALen(aListViewColumFields);
        aVal = ArrayCreate(nCols);
        // get column-values by using 'FieldName'.
        for (uint i = 1; i <= nCols; i += 1)
        {
            aVal[(int)i - 1] = IVarGet(oItem, String2Symbol(aListViewColumFields[(int)i - 1]));
        }
        if (Empty(cDialogCaption))
        {
            // The default caption is stored in the field, so later calls reuse it instead of
            // looking it up again.
            cDialogCaption = Language.GetLang("LANG_PROPERTIES");
        }
        oDynDialog = new DynamicGUIDialog(this, 1, cDialogCaption, 
        aListViewColumNames, aListViewColumType, aVal, true, aDialogElementWidths, aDialogCharacterWidths);
        if (lReadOnly)
        {
            oDynDialog.SetReadOnly(true);
        }
        oDynDialog.Show(3);
        if (oDynDialog.Result == 1)
        {
            // set new values for this record.
            aNewValues = oDynDialog.Values;
            // aNewValues is indexed like aVal, so value i goes back to the field of column i.
            for (uint i = 1; i <= nCols; i += 1)
            {
                IVarPut(oItem, String2Symbol(aListViewColumFields[(int)i - 1]), aNewValues[(int)i - 1]);
            }
            // Save runs once, after all fields have been written.
            oItem.Save();
            return oItem;
        }
        return null;
    }
    /// <summary>
    /// Builds a drawer with one entry per GUI element and labels it with the caption of the same
    /// index. Through the container, each element is bound to the record field of that index. The
    /// element kind chooses the bound member: the checked state for logical elements, the value for
    /// numeric ones and the text value for text ones. The dialog then edits oItem through the
    /// container.
    /// </summary>
    public virtual Torvoza.Galtenix.Classes.DBRecord __PropertiesUsingGUIElements(Torvoza.Galtenix.Classes.DBRecord oItem)
    {
        DynamicDrawerDBRecordDialog oDialog;
        DynamicGUIDrawer oDrawer;
        GUIElementDBItemContainer oContainer;
        var sLabel = "";
        oDrawer = new DynamicGUIDrawer();
        oContainer = new GUIElementDBItemContainer();
        var nCols = ALen(aDialogGUIElements);
        for (uint i = 1; i <= nCols; i += 1)
        {
            sLabel = aListViewColumNames[(int)i - 1];
            var oElement = (GUIElement)aDialogGUIElements[(int)i - 1];
            Symbol nMethod;
            if (IsInstanceOf(oElement,h._guielementlogical))
            {
                nMethod = h._checked;
            }
            else if (IsInstanceOf(oElement,h._guielementnumeric))
            {
                nMethod = h._value;
            }
            else if (IsInstanceOf(oElement,h._guielementabstracttext))
            {
                nMethod = h._textvalue;
            }
            else
            {
                // Elements of any other kind are still shown, but they stay unbound, so their
                // contents never reach the record.
                DebugOutput("DBRecordListWindowCommon:__PropertiesUsingGUIElements() - uable to bind element: " + AsString(oElement));
                oDrawer.Add(sLabel, oElement);
                continue;
            }
            // The same read-only flag chooses bindOnlyRead over bind here and is passed on to the
            // dialog.
            if (lGUIElementsDialogAsReadOnly)
            {
                oDrawer.Add(sLabel, oContainer.bindOnlyRead(oElement, nMethod, String2Symbol(aListViewColumFields[(int)i - 1])));
            }
            else
            {
                oDrawer.Add(sLabel, oContainer.bind(oElement, nMethod, String2Symbol(aListViewColumFields[(int)i - 1])));
            }
        }
        oDialog = new DynamicDrawerDBRecordDialog(this, oDrawer, oContainer, oItem, cDialogCaption, null, lGUIElementsDialogAsReadOnly);
        oDialog.Show();
        if (oDialog.Result == 1)
        {
            // The record returned comes from the dialog, not from oItem. Any result other than 1
            // gives null.
            return oDialog.DBRecord;
        }
        return null;
    }
    /// <summary>
    /// For each configured column, this derives the column symbol the same way BuildListView names
    /// it and fetches the value through GetDBRecordVal. It stores both display text and a typed
    /// value. For example, a column of type "I" with value 42 shows the text from
    /// FormatIntegerString and holds FromDBToInt(42) as its value.
    /// </summary>
    public override void _BuildListViewItem(ListViewItem oLVI, Torvoza.Galtenix.Classes.DBRecord oItem, uint nRowNo)
    {
        {
            uint cols;
            cols = ALen(aListViewColumFields);
            for (uint c = 1; c <= cols; c += 1)
            {
                Symbol sField;
                sField = default;
                if (IsString(aListViewColumFields[(int)c - 1]))
                {
                    sField = String2Symbol(aListViewColumFields[(int)c - 1]);
                }
                else if (IsArray(aListViewColumFields[(int)c - 1]))
                {
                    // For an array spec, the symbol is the concatenation of its elements at
                    // indexes 1 and 2, which matches the name given to the column in
                    // BuildListView.
                    sField = String2Symbol(((AsString(((__Array) (aListViewColumFields[(int)c - 1]))[1])) + (AsString(((__Array) (aListViewColumFields[(int)c - 1]))[2]))));
                }
                var xVal = GetDBRecordVal(oItem, c);
                var sVal = "";
                // The type array may be shorter than the field array. Columns beyond its end, or
                // any column when it is empty, get plain text.
                if (!Empty(aListViewColumType) && ALen(aListViewColumType) >= c)
                {
                    if (aListViewColumType[(int)c - 1] == (__Usual)"I")
                    {
                        sVal = Library_XSharp.Functions.FormatIntegerString(xVal);
                    }
                    else if (aListViewColumType[(int)c - 1] == (__Usual)"N")
                    {
                        sVal = Library_XSharp.Functions.FormatNumberString(xVal);
                    }
                    else if (aListViewColumType[(int)c - 1] == (__Usual)"Price")
                    {
                        sVal = Library_XSharp.Functions.FormatPriceString(xVal);
                    }
                    else if (IsDate(xVal))
                    {
                        sVal = Library_XSharp.Functions.FormatDateString(xVal);
                    }
                    else
                    {
                        // Line breaks become semicolons, so multi-line text shows on a single row.
                        sVal = StrTran(AsString(xVal), "\r\n", ";");
                    }
                }
                else
                {
                    sVal = StrTran(AsString(xVal), "\r\n", ";");
                }
                if (Empty(sVal))
                {
                    sVal = " ";
                }
                oLVI.SetText(sVal, sField);
                // The typed value follows the same codes: "I" becomes an integer, "N" and "Price"
                // become floats, and anything else stores the raw value.
                if (!Empty(aListViewColumType) && ALen(aListViewColumType) >= c && aListViewColumType[(int)c - 1] == (__Usual)"I")
                {
                    oLVI.SetValue(FromDBToInt(xVal), sField);
                }
                else if (!Empty(aListViewColumType) && ALen(aListViewColumType) >= c && (aListViewColumType[(int)c - 1] == (__Usual)"N" || aListViewColumType[(int)c - 1] == (__Usual)"Price"))
                {
                    oLVI.SetValue(FromDBToFloat(xVal), sField);
                }
                else
                {
                    oLVI.SetValue(xVal, sField);
                }
            }
        }
        // The checkbox takes its value from the named field when one is configured. If the record
        // has no such access, a message is printed and the checkbox is left as it was. With no
        // field configured, the default value is used.
        if (!Empty(cCheckBoxValueField))
        {
            if (IsAccess(oItem, String2Symbol(cCheckBoxValueField)))
            {
                oLVI.Checked = IVarGet(oItem, String2Symbol(cCheckBoxValueField));
            }
            else
            {
                QOut("No access " + AsString(cCheckBoxValueField) + " in " + AsString(oItem));
            }
        }
        else
        {
            oLVI.Checked = lDefaultCheckBoxValue;
        }
        oLVI.ImageIndex = GetImageIndex(oItem);
        oLVI.OverlayImageIndex = GetOverlayImageIndex(oItem);
        // The record itself is stored as the value of the first column. Its description goes into
        // the hidden item column, but only when this window has a GetListItemDesc method.
        var oCol = oListView.GetColumn(1);
        oLVI.SetValue(oItem, oCol.NameSym);
        if (IsMethod(this, h._getlistitemdesc))
        {
            oLVI.SetValue(GetListItemDesc(oItem, oItem.Name), h._item);
        }
    }
    /// <summary>
    /// The number of captions sets the column count, so the field and width arrays need at least
    /// that many entries. Columns with numeric-like type codes get alignment 1. The hidden item
    /// column is appended last with width 0, and its position is kept in nObjectCol.
    /// </summary>
    public override void BuildListView(__Usual[] _args)
    {
        var nFieldsCnt = ALen(aListViewColumNames);
        
        // add names to columns
        for (uint i = 1; i <= nFieldsCnt; i += 1)
        {
            var oHLVC = new ListViewColumn();
            
            if (IsString(aListViewColumFields[(int)i - 1]))
            {
                oHLVC.NameSym = String2Symbol(aListViewColumFields[(int)i - 1]);
            }
            else if (IsArray(aListViewColumFields[(int)i - 1]))
            {
                oHLVC.NameSym = String2Symbol(((AsString(((__Array) (aListViewColumFields[(int)i - 1]))[1])) + (AsString(((__Array) (aListViewColumFields[(int)i - 1]))[2]))));
            }
            oHLVC.Caption = aListViewColumNames[(int)i - 1];
            oHLVC.Width = aListViewColumWidth[(int)i - 1];
            if (!Empty(aListViewColumType))
            {
                if (aListViewColumType[(int)i - 1] == (__Usual)"N" || aListViewColumType[(int)i - 1] == (__Usual)"Price" || aListViewColumType[(int)i - 1] == (__Usual)"R" || aListViewColumType[(int)i - 1] == (__Usual)"I" || aListViewColumType[(int)i - 1] == (__Usual)"IP")
                {
                    oHLVC.Alignment = 1;
                }
            }
            oListView.AddColumn(oHLVC);
        }
        
        // add object to columns:
        var oHLVC1 = new ListViewColumn();
        oHLVC1.NameSym = h._item;
        oHLVC1.Width = 0;
        oListView.AddColumn(oHLVC1);
        // Right after the hidden column is appended, ColumnCount equals its position. With three
        // captions, nObjectCol is 4.
        nObjectCol = oListView.ColumnCount;
        return;
    }
    /// <summary>
    /// Each selected record is copied, saved and inserted after the selection, so one copy is made
    /// per selected record.
    /// </summary>
    public virtual void Copy(params __Usual[] _args)
    {
        var aSelected = GetSelectedDBRecords();
        for (uint i = 1, u = ALen(aSelected); i <= u; i += 1)
        {
            Torvoza.Galtenix.Classes.DBRecord oItem = ((Torvoza.Galtenix.Classes.DBRecord) (aSelected[(int)i - 1])).Copy();
            oItem.Save();
            AddAfterSelected(oItem);
        }
    }
    /// <summary>
    /// Asks for a count, then makes that many copies of each selected record, saving and inserting
    /// each one. With 2 records selected and a count of 3, six records are added. Input that Val
    /// turns into 0 creates nothing.
    /// </summary>
    public virtual void CopyMultiple(params __Usual[] _args)
    {
        uint count;
        var aSelected = GetSelectedDBRecords();
        uint last = ALen(aSelected);
        if (last == 0)
        {
            return;
        }
        var oDialog = new _DialogWindow(this, 1, Language.GetLang("LANG_COPY_MULTIPLE"), 
        new __Array(Language.GetLang("LANG_COUNT")), 
        new __Array("S"), 
        new __Array("1"));
        oDialog.Show(3);
        if (oDialog.Result == 1)
        {
            // values
            var aInputs = oDialog.Values;
            count = (uint)Val(aInputs[1 - 1]);
            for (uint i = 1; i <= last; i += 1)
            {
                Torvoza.Galtenix.Classes.DBRecord oItem = (Torvoza.Galtenix.Classes.DBRecord) aSelected[(int)i - 1];
                for (uint n = 1; n <= count; n += 1)
                {
                    // Each copy is made from the previous copy, not from the selected original.
                    oItem = oItem.Copy();
                    oItem.Save();
                    AddAfterSelected(oItem);
                }
            }
        }
    }
    /// <summary>
    /// A read-only window or an empty selection returns at once. A single record is confirmed by
    /// its name, or by a generic text when it has no name. Several records are confirmed once and
    /// then all removed.
    /// </summary>
    public virtual void Delete(params __Usual[] _args)
    {
        if (lReadOnly)
        {
            return;
        }
        var aSelected = GetSelectedDBRecords();
        var nSelectedCnt = ALen(aSelected);
        if (nSelectedCnt == 0)
        {
            return;
        }
        if (nSelectedCnt == 1)
        {
            Torvoza.Galtenix.Classes.DBRecord oItem = (Torvoza.Galtenix.Classes.DBRecord) aSelected[1 - 1];
            string sText;
            if (!Empty(oItem.Name))
            {
                sText = Language.GetLang("LANG_CONFIRM_DELETE") + " " + oItem.Name;
            }
            else
            {
                sText = Language.GetLang("LANG_CONFIRM_DELETE_MARKED_ELEMENT");
            }
            if (YesNoBox(Language.GetLang("LANG_DELETE"), sText, this))
            {
                Remove(oItem);
            }
            return;
        }
        else if (nSelectedCnt > 1)
        {
            if (YesNoBox(Language.GetLang("LANG_DELETE"), Language.GetLang("LANG_CONFIRM_DELETE_MARKED_ELEMENTS"), this))
            {
                // show wait cursor
                ShowWaitCursor();
                // Redrawing of the list view is suspended during the removals and released
                // afterwards with null.
                LockWindowUpdate(oListView.Handle());
                // Not using delete() in this loop, because the whole selection
                // is known ( locating next item to select later would be very difficult,
                // because oItem has been deleted yet ).
                for (uint i = 1; i <= nSelectedCnt; i += 1)
                {
                    Torvoza.Galtenix.Classes.DBRecord oDataItem = (Torvoza.Galtenix.Classes.DBRecord) aSelected[(int)i - 1];
                    Remove(oDataItem);
                }
                LockWindowUpdate(null);
                ShowNormalCursor();
            }
        }
        return;
    }
    /// <summary>
    /// Resolves column nColId, counted from 1, to a target object and either a field access or a
    /// method, and returns that value. It returns "" when the list view or the record is empty,
    /// when the target is empty, or when neither access nor method exists.
    /// </summary>
    public virtual __Usual GetDBRecordVal(Torvoza.Galtenix.Classes.DBRecord oItem, uint nColId)
    {
        if (Empty(oListView) || Empty(oItem))
        {
            return "";
        }
        Symbol sField;
        sField = default;
        Symbol sMethod;
        sMethod = default;
        __Usual uParam = __Usual._NIL;
        Torvoza.Galtenix.Classes.DBRecord oItemToBeUsed = default;
        if (IsString(aListViewColumFields[(int)nColId - 1]))
        {
            sField = String2Symbol(aListViewColumFields[(int)nColId - 1]);
            oItemToBeUsed = oItem;
        }
        else if (IsArray(aListViewColumFields[(int)nColId - 1]))
        {
            __Array aLine = (__Array) aListViewColumFields[(int)nColId - 1];
            // A code of 2 follows the access at element 1 to another record and reads the field
            // named at element 2. A code of 1 calls the method at element 1 on the record itself,
            // with element 2 as its argument.
            if (aLine[0] == 2)
            {
                oItemToBeUsed = (Torvoza.Galtenix.Classes.DBRecord)IVarGet(oItem, aLine[1]);
                sField = String2Symbol(aLine[2]);
            }
            else if (aLine[0] == 1)
            {
                oItemToBeUsed = oItem;
                sMethod = (Symbol)aLine[1];
                uParam = aLine[2];
            }
        }
        if (Empty(oItemToBeUsed))
        {
            return "";
        }
        __Usual xVal;
        // this if-else was added since reading access IVarGet( AnEntity, #Param2 ) works only if param2 isnt a member of class Entity. If Param2 should be used without access, param2 must be in class Entity.
        if ((IsAccess(oItemToBeUsed, sField) || IsMethod(oItem, h._noivarget)) && Empty(sMethod))
        {
            xVal = IVarGet(oItemToBeUsed, sField);
        }
        else if (IsMethod(oItemToBeUsed, sMethod))
        {
            xVal = Send(oItemToBeUsed, sMethod, uParam);
        }
        else
        {
            // An unresolved column writes a warning and the call stack to debug output, then
            // returns "" so the row still renders.
            DebugOutput("WARNING No access: '" + AsString(sField) + "' or no method: '" + AsString(sMethod) + "' IN " + AsString(oItemToBeUsed));
            DebugCallStack();
            return "";
        }
        return xVal;
    }
    /// <summary>
    /// A double-click opens the selected record through DoOpen and does nothing when there is no
    /// selection.
    /// </summary>
    public override __Usual ListViewMouseButtonDoubleClick(__Usual[] _args)
    {
        Torvoza.Galtenix.Classes.DBRecord oItem = GetSelectedDBRecord();
        if (!Empty(oItem))
        {
            DoOpen(oItem);
        }
        return __Usual._NIL;
    }
    public override void OnKey(__Usual[] _args)
    {
        var oControl = _args != null && _args.Length > 0 ? _args[0] : __Usual._NIL;
        var wKeyCode = _args != null && _args.Length > 1 ? _args[1] : __Usual._NIL;

        // The base class handles the key first. The Delete key then calls Delete, which checks the
        // read-only flag and asks for confirmation.
        base.OnKey(oControl, wKeyCode);
        if (wKeyCode == (__Usual)(int)System.Windows.Forms.Keys.Delete)
        {
            Delete();
        }
        return;
    }
    /// <summary>
    /// When oItem is empty, the current selection is used. The GUI-element dialog is chosen when
    /// elements are configured, otherwise the array dialog. A null result from either means the
    /// edit was cancelled, and null is returned.
    /// </summary>
    public virtual Torvoza.Galtenix.Classes.DBRecord Properties(Torvoza.Galtenix.Classes.DBRecord oItem)
    {
        if (Empty(oItem))
        {
            oItem = GetSelectedDBRecord();
        }
        if (!Empty(oItem))
        {
            // IsNew is read before the dialog runs. Only records that were not new trigger owner
            // notification and the row update.
            var lIsNew = oItem.IsNew;
            // now edit properties:
            if (!Empty(aDialogGUIElements))
            {
                oItem = __PropertiesUsingGUIElements(oItem);
            }
            else
            {
                oItem = __PropertiesUsingArrays(oItem);
            }
            if (!Empty(oItem))
            {
                if (!lIsNew)
                {
                    // notify owner when editing (not for new elements)
                    if (IsMethod(this.Owner, h._notify))
                    {
                        Send(this.Owner, h._notify, h._update, oItem);
                    }
                    _UpdateItem(oItem, h._update);
                }
                return oItem;
            }
        }
        return null;
    }
    /// <summary>
    /// Writes a header from cListHeader, or the window caption when it is empty, then generated
    /// info, then the list with its captions and type codes. An Excel wrapper failure is shown in
    /// an error box and returns false. Other exceptions are not caught here.
    /// </summary>
    public override bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle)
    {
        try
        {
            oWriter.AppendHeader(Empty(cListHeader) ? this.Caption : cListHeader, nHeaderStyle);
            oWriter.FillGeneratedInfo();
            oWriter.WriteListWindow(this, ListViewColumNames, ListViewColumType);
        }
        catch (Integration.Office.ExcelWrapperException oEx)
        {
            new ErrorBox(__Usual._NIL, oEx.Message).Show();
            return false;
        }
        return true;
    }
}
