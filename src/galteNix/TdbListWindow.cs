/*
 * Shows a project's systems and components as list rows and runs the actions of its context menu
 * on them. The actions cover copying component specifications, copying components into other
 * systems, copying systems to another location, linking components to standard components, and
 * jumping to the related item in the view window. The window shares the aItems array with its base
 * class and keeps it sorted by number when rows are added. It reports selection changes,
 * specification changes, added or removed level items and drags to the inherited oTdbViewWindow.
 * When the user view filter is on, BuildListWindowFieldDataManager loads the values of the dynamic
 * columns with SQL and attaches the filled managers to the listed items.
 */
using galteNix;
using System;
using System.Collections.Generic;
using System.Linq;
using XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Domain.DynGui;
using Infrastructure.Data;
using Language = Languages.Language;
using RT = XSharp.RT.Functions;
using Lib = Library_XSharp.Functions;
using Win32 = VOWin32APILibrary.Functions;

/// <summary>
/// Rows are TdbSystem and TdbComponent records. Type tests go through IsInstanceOfUsual with
/// class-name symbols, so any other DBRecord in aItems is skipped by those checks.
/// </summary>
public class TdbListWindow : AbstractTdbListWindow
{
    /// <summary>
    /// Symbols created once and reused: class names for the type tests, the NUMBER instance
    /// variable read by name, the notifications sent to the view window, and the update kinds
    /// passed to _UpdateItem.
    /// </summary>
    private static readonly __Symbol symTdbComponent = new __Symbol("TDBCOMPONENT");
    private static readonly __Symbol symTdbSystem = new __Symbol("TDBSYSTEM");
    private static readonly __Symbol symNumber = new __Symbol("NUMBER");
    private static readonly __Symbol symSpesificationDataChanged = new __Symbol("SPESIFICATIONDATACHANGED");
    private static readonly __Symbol symStandardComponentChanged = new __Symbol("STANDARDCOMPONENTCHANGED");
    private static readonly __Symbol symMenuItemId = new __Symbol("MENUITEMID");
    /// <summary>
    /// Class name that the Menu of a menu-init event must have before MenuInit changes any of its
    /// items.
    /// </summary>
    private static readonly __Symbol symMenuClass = new __Symbol("_MENU");
    private static readonly __Symbol symUpdate = new __Symbol("UPDATE");
    private static readonly __Symbol symRemove = new __Symbol("REMOVE");

    protected VO.Font ptrFontBold;
    /// <summary>
    /// Set through ListFilledFromSearch. BuildListWindowFieldDataManager reads it to decide whether
    /// listed components are matched by their own ids or through the systems in the list.
    /// </summary>
    protected bool lListFilledFromSearch;
    /// <summary>
    /// Created in the constructor. CreateStandardComponentData and DropStandardComponentData use it
    /// to link or unlink standard components.
    /// </summary>
    protected TdbComponentChooseManager oChooseManager;
    private TdbSystemClassification oClassification;

    /// <summary>
    /// TdbListWindow(oOwner, oProject): the systems and components of the Midafen window (number and
    /// name; the view filter adds dynamic columns), which the choosers of its actions open over.
    /// </summary>
    public TdbListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        // The number column reads the same NUMBER instance variable that Add sorts by and that
        // _GetEditableItems lists in its warning.
        this.AddSimpleColumnCON(Language.GetLang("LANG_NO"), symNumber, 12);
        this.AddSimpleColumnCON(Language.GetLang("LANG_NAME"), new __Symbol("NAME"), 30);
        // Both columns are registered before BuildListView runs, and the view is built before
        // oListView gets its context menu below.
        this.BuildListView();
        // The choose manager receives this window and the project, so its dialogs open over this
        // list.
        this.oChooseManager = new TdbComponentChooseManager(new __Usual(this), new __Usual(oProject));
        // The context menu of the items MenuInit enables by the selection; each id is an entry
        // of the menu action table naming this window's method.
        this.oListView.ContextMenu = new __Usual(new ContextMenu(new __Array(new __Usual[] { 1230, -1, 1248, 1289, -1, 1229, 1231, 1368, 1233, -1, 1250, 1251, 1285, 1286, 1288 }), new __Usual(oProject), 6));
    }

    /// <summary>
    /// Write-only; the value is stored in oClassification.
    /// </summary>
    public virtual TdbSystemClassification Classification
    {
        set
        {
            this.oClassification = value;
        }
    }

    /// <summary>
    /// Hands the array to the base class first, then selects and focuses the first row so the user
    /// sees an active row after each refill.
    /// </summary>
    public override __Array Items
    {
        set
        {
            var vaItems = value;
            base.Items = vaItems;
            // GetItemAttributes(1) reads the first row, so both the new array and the list view
            // must hold at least one item.
            if (RT.ALen(vaItems) > 0 && this.oListView.ItemCount > 0)
            {
                var oListViewItem = (VO.ListViewItem)__Usual.ToObject(this.oListView.GetItemAttributes(1));
                oListViewItem.Selected = true;
                oListViewItem.Focused = true;
                // The changed Selected and Focused flags only take effect once the item is written
                // back with SetItemAttributes.
                this.oListView.SetItemAttributes(new __Usual(oListViewItem));
                // The view window gets the record only when exactly one item was passed. With two
                // or more items it receives no call at all.
                if (RT.ALen(vaItems) == 1)
                {
                    this.oTdbViewWindow.ListSelectionChanged((DBRecord)__Usual.ToObject(vaItems[0]));
                }
            }
            else
            {
                // An empty array, or a view that shows no rows, sends null so the view window can
                // clear its detail.
                this.oTdbViewWindow.ListSelectionChanged(null);
            }
        }
    }

    /// <summary>
    /// Write-only; callers set it before BuildListWindowFieldDataManager runs, because that method
    /// picks its matching rule from it.
    /// </summary>
    public virtual bool ListFilledFromSearch
    {
        set
        {
            this.lListFilledFromSearch = value;
        }
    }

    /// <summary>
    /// Opens a component chooser that offers every listed component except the selected one, and
    /// returns the chosen components. It returns an empty array when the selection is not a
    /// component or when the dialog result is not 1. For example, with system S and components A, B
    /// and C listed and A selected, the chooser offers B and C. lMultipleSelect switches on check
    /// boxes so that several targets can be chosen.
    /// </summary>
    public virtual __Array _CopyComponentSpesification(bool lMultipleSelect, string cCaption)
    {
        var aComponent = new __Array(new __Usual[0]);
        var oDBRecord = this.GetSelectedDBRecord();
        if (!RT.IsInstanceOfUsual(new __Usual(oDBRecord), symTdbComponent))
        {
            return new __Array(new __Usual[0]);
        }

        var oComponent = (TdbComponent)oDBRecord;
        uint uItems = RT.ALen(this.aItems);
        // The loop counts from 1, as the runtime array functions do, and subtracts 1 for the
        // zero-based indexer. The other loops in this class follow the same pattern.
        for (uint uIndex = 1U; uIndex <= uItems; uIndex += 1U)
        {
            // Rows that are not components, and the selected component itself, are left out of the
            // offer.
            if (RT.IsInstanceOfUsual(this.aItems[(int)uIndex - 1], symTdbComponent) &&
                __Usual.__InexactNotEquals(this.aItems[(int)uIndex - 1], new __Usual(oComponent)))
            {
                RT.AAdd(aComponent, this.aItems[(int)uIndex - 1]);
            }
        }

        var oChooseWindow = new TdbChooseComponentDialog(new __Usual(this), new __Usual(this.oProject));
        oChooseWindow.DefaultItems = aComponent;
        oChooseWindow.UseCheckBoxes = lMultipleSelect;
        oChooseWindow.Caption = cCaption;
        oChooseWindow.Show(3);
        // Only a result of 1 returns the chooser's selection; any other result returns an empty
        // array.
        if (__Usual.__InexactEquals(oChooseWindow.Result, 1))
        {
            return oChooseWindow.SelectedItems;
        }

        return new __Array(new __Usual[0]);
    }

    /// <summary>
    /// Keeps the items of class symType whose Editable is true, in their original order. Items of
    /// other classes are dropped without notice. For each non-editable item of that class, the
    /// value of its symAccessForId variable is added to a warning text, one per line. For example,
    /// editable A, read-only B and a system S with symType TDBCOMPONENT return [A], and the warning
    /// lists B's number.
    /// </summary>
    public virtual __Array _GetEditableItems(__Array aItems, __Symbol symType, __Symbol symAccessForId, bool lWarnIfCantEditAll)
    {
        string cNotEditableItems = "";
        uint uIndex = RT.ALen(aItems);
        // An empty input returns at once, without a warning.
        if (uIndex == 0U)
        {
            return new __Array(new __Usual[0]);
        }

        var aEditableItems = new __Array(new __Usual[0]);
        for (uint uItems = 1U; uItems <= uIndex; uItems += 1U)
        {
            if (RT.IsInstanceOfUsual(aItems[(int)uItems - 1], symType))
            {
                var oItem = (DBRecord)__Usual.ToObject(aItems[(int)uItems - 1]);
                if (oItem.Editable)
                {
                    RT.AAdd(aEditableItems, new __Usual(oItem));
                }
                else
                {
                    // Each rejected item adds its id value and a CRLF, so the message box shows
                    // one item per line.
                    cNotEditableItems = (string)((__Usual)cNotEditableItems + (RT.IVarGet(oItem, symAccessForId) + "\r\n"));
                }
            }
        }

        // The box appears only when the caller asks for it and at least one item was rejected. It
        // is read-only, focus starts on OK, and the editable items are still returned after the
        // box closes.
        if (lWarnIfCantEditAll && (cNotEditableItems?.Length ?? 0) > 0)
        {
            var oMLBoxOK = new MLBoxOK(new __Usual(this), Language.GetLang("LANG_UNABLE_TO_EDIT_THE_FOLLOWING"), cNotEditableItems);
            oMLBoxOK.MLControl.ReadOnly = true;
            oMLBoxOK.OKControl.SetFocus();
            oMLBoxOK.Show(3);
        }

        return aEditableItems;
    }

    /// <summary>
    /// Inserts the record at its sorted place by number. The loop stops at the first listed item
    /// whose number is greater than the new one, and the record goes after the item just before it.
    /// For example, with numbers 100, 200 and 300, a new 250 stops the loop at position 3, and
    /// AddAfter(…, 2) places it after 200. When no number is greater, or the list is empty, uItem
    /// ends one past the end and the record is appended.
    /// </summary>
    public override void Add(DBRecord oDBRecord)
    {
        var cNumber = "";
        cNumber = (string)RT.IVarGet(oDBRecord, symNumber);
        uint uItems = RT.ALen(this.aItems);
        uint uItem = 1U;
        for (; uItem <= uItems; uItem++)
        {
            // The new number is cast to a string, so the ordering follows the runtime's comparison
            // of string values, not numeric order.
            if (RT.IVarGet(__Usual.ToObject(this.aItems[(int)uItem - 1]), symNumber) > (__Usual)cNumber)
            {
                break;
            }
        }

        this.AddAfter(oDBRecord, uItem - 1U);
        // Scrolls the new row into view.
        this.EnsureVisible(oDBRecord, false);
    }

    /// <summary>
    /// Resolves the target system from the selection: the system itself, or the system that owns
    /// the selected component. With no selection, or with any other record, it does nothing. The
    /// view window then adds the component to that system.
    /// </summary>
    public virtual void AddComponent(params __Usual[] a)
    {
        var selectedDBRecord = this.GetSelectedDBRecord();
        TdbSystem system;
        if (RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbSystem))
        {
            system = (TdbSystem)selectedDBRecord;
        }
        else if (RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbComponent))
        {
            system = (TdbSystem)((TdbComponent)selectedDBRecord).System;
        }
        else
        {
            return;
        }

        this.oTdbViewWindow._AddComponent(system);
    }

    /// <summary>
    /// Loads the values of the dynamic field columns for the current selection or the listed items.
    /// It builds one manager each for unique components, standard components and systems, plus a
    /// component manager that is handed the first two. Each manager is filled from its own SQL
    /// query, and the managers are attached to the matching items through
    /// ListWindowFieldDataManager.
    /// </summary>
    public override void BuildListWindowFieldDataManager(DBRecord oItem)
    {
        string cSqlComponent = "";
        string cSqlSystem = "";
        string cSqlStandardComponent = "";
        string cWhereField = "";
        string cWhereComponent = "";
        string cWhereStandardComponent = "";
        string cWhereSystem = "";
        bool lSystem = false;

        // Without the user view filter there are no dynamic columns to fill, so no manager is
        // built or attached.
        if (!this.lUserViewFilterOn)
        {
            return;
        }

        var oManagerUniqueComponent = new ListWindowUniqueComponentFieldDataManager(new __Usual(this.oProject));
        var oManagerStandardComponent = new ListWindowStandardComponentFieldDataManager(new __Usual(this.oProject));
        // The component manager receives the unique and standard managers, which the first two
        // queries below fill.
        var oManagerComponent = new ListWindowComponentFieldDataManager(new __Usual(this.oProject), new __Usual(oManagerUniqueComponent), new __Usual(oManagerStandardComponent));
        var oManagerSystem = new ListWindowSystemFieldDataManager(new __Usual(this.oProject));

        // Every query returns the data rows with their field type and fills the has_std_data and
        // std_* columns with constants, so all the result sets have the same shape. The component
        // query joins tdb_component as c, so the item clause can filter on c.id or c.system.
        cSqlComponent = "SELECT d.*, f.type, 'tdb_data_componet' as tablename, FALSE as has_std_data, ''::text as std_text_data, NULL::numeric as std_numeric_data, NULL::bool as std_logical_data  FROM tdb_data_component d, tdb_component c, tdb_field f WHERE d.component_id=c.id AND  f.flag_no=d.flag_no AND f.group_no=d.group_no AND f.group_element_no=d.group_element_no AND f.field_no=d.field_no ";
        var aWhereDataComponent = new __Array(new __Usual[0]);
        cSqlStandardComponent = "SELECT d.*, f.type, 'tdb_data_standard_component' as tablename, FALSE as has_std_data, ''::text as std_text_data, NULL::numeric as std_numeric_data, NULL::bool as std_logical_data  FROM tdb_data_standard_component d, tdb_standard_component c, tdb_field f WHERE d.standard_component_id=c.id AND  f.flag_no=d.flag_no AND f.group_no=d.group_no AND f.group_element_no=d.group_element_no AND f.field_no=d.field_no ";
        var aWhereDataStandardComponent = new __Array(new __Usual[0]);
        cSqlSystem = "SELECT d.*, f.type, FALSE as has_std_data, ''::text as std_text_data, NULL::numeric as std_numeric_data, NULL::bool as std_logical_data  FROM tdb_data_system d, tdb_field f WHERE  f.flag_no=d.flag_no AND f.group_no=d.group_no AND f.group_element_no=d.group_element_no AND f.field_no=d.field_no ";
        var aWhereDataSystem = new __Array(new __Usual[0]);

        // The clause starts as FALSE so that each column can append an OR term. With no dynamic
        // columns it stays FALSE and every query returns no rows. With two columns it reads FALSE
        // OR (…) OR (…) and needs eight parameters.
        cWhereField = " FALSE ";
        uint uCount = RT.ALen(this.aDynFieldColums);
        for (uint uIndex = 1U; uIndex <= uCount; uIndex += 1U)
        {
            var oFieldCache = (FieldCache)__Usual.ToObject(this.aDynFieldColums[(int)uIndex - 1]);
            cWhereField += " OR (d.flag_no=? AND d.group_no=? AND d.group_element_no=? AND d.field_no=?) ";
            // Each parameter array gets the column's four keys in the order of the four
            // placeholders. All three arrays get them because all three queries share the field
            // clause.
            Lib.AAppend(aWhereDataComponent, new __Array(new __Usual[]
            {
                oFieldCache.FlagNo,
                oFieldCache.GroupNo,
                oFieldCache.GroupElementNo,
                oFieldCache.FieldNo
            }));
            Lib.AAppend(aWhereDataStandardComponent, new __Array(new __Usual[]
            {
                oFieldCache.FlagNo,
                oFieldCache.GroupNo,
                oFieldCache.GroupElementNo,
                oFieldCache.FieldNo
            }));
            Lib.AAppend(aWhereDataSystem, new __Array(new __Usual[]
            {
                oFieldCache.FlagNo,
                oFieldCache.GroupNo,
                oFieldCache.GroupElementNo,
                oFieldCache.FieldNo
            }));
        }

        // One selected component limits the queries to that component and its standard component.
        if (RT.IsInstanceOfUsual(new __Usual(oItem), symTdbComponent))
        {
            // A single component was selected
            var oComponent = (TdbComponent)oItem;
            // Setting this flag skips the system query at the end.
            lSystem = true;
            cWhereComponent = "c.id = ?";
            // The id is added after the loop because its placeholder comes after the field clause
            // in the final SQL.
            RT.AAdd(aWhereDataComponent, oComponent.ID);
            if (!RT.Empty(oComponent.StandardComponentId))
            {
                // Uses the standard component's own id as the parameter, since this query's c is
                // tdb_standard_component.
                cWhereStandardComponent = "c.id = ?";
                RT.AAdd(aWhereDataStandardComponent, oComponent.StandardComponentId);
            }
            else
            {
                // FALSE makes the standard component query return nothing; its parameter array
                // then holds only the field keys.
                cWhereStandardComponent = "FALSE";
            }

            oComponent.ListWindowFieldDataManager = oManagerComponent;
        }
        else
        {
            var aSystems = new List<int>();
            var aComponents = new List<int>();
            var aStdComponents = new List<int>();
            // System or multiple items selected
            if (this.lListFilledFromSearch)
            {
                // After a search each listed item is matched by its own id. Components filter on
                // c.id, their standard components on c.id in the standard table, and systems on
                // d.system_id.
                cWhereComponent = " FALSE ";
                cWhereStandardComponent = " FALSE ";
                cWhereSystem = " FALSE ";
                uCount = RT.ALen(this.aItems);
                for (uint uIndex = 1U; uIndex <= uCount; uIndex += 1U)
                {
                    if (RT.IsInstanceOfUsual(this.aItems[(int)uIndex - 1], symTdbComponent))
                    {
                        var oComponent = (TdbComponent)__Usual.ToObject(this.aItems[(int)uIndex - 1]);
                        aComponents.Add(oComponent.ID);
                        if (!RT.Empty(oComponent.StandardComponentId))
                        {
                            aStdComponents.Add(oComponent.StandardComponentId);
                        }

                        oComponent.ListWindowFieldDataManager = oManagerComponent;
                    }
                    else if (RT.IsInstanceOfUsual(this.aItems[(int)uIndex - 1], symTdbSystem))
                    {
                        var oSystem = (TdbSystem)__Usual.ToObject(this.aItems[(int)uIndex - 1]);
                        aSystems.Add(oSystem.ID);
                        oSystem.ListWindowFieldDataManager = oManagerSystem;
                    }
                }

                // The ids are ints joined straight into IN lists instead of being passed as
                // parameters, so the parameter arrays still hold only the field keys. For example,
                // components 4 and 9 give FALSE OR c.id IN (4, 9). An empty list leaves the clause
                // FALSE.
                cWhereComponent = cWhereComponent + (aComponents.Any() ? " OR c.id IN (" + string.Join(", ", aComponents) + ") " : string.Empty);
                cWhereStandardComponent = cWhereStandardComponent + (aStdComponents.Any() ? " OR c.id IN (" + string.Join(", ", aStdComponents) + ") " : string.Empty);
                cWhereSystem = cWhereSystem + (aSystems.Any() ? " OR d.system_id IN (" + string.Join(", ", aSystems) + ") " : string.Empty);
            }
            else
            {
                // Outside a search, each listed system brings in the data of all its components,
                // because component rows are matched on c.system. Listed components themselves
                // only add their standard component ids.
                cWhereComponent = " FALSE ";
                cWhereStandardComponent = " FALSE ";
                cWhereSystem = " FALSE ";
                uCount = RT.ALen(this.aItems);
                for (uint uIndex = 1U; uIndex <= uCount; uIndex += 1U)
                {
                    if (RT.IsInstanceOfUsual(this.aItems[(int)uIndex - 1], symTdbSystem))
                    {
                        var oSystem = (TdbSystem)__Usual.ToObject(this.aItems[(int)uIndex - 1]);
                        // System ids go into aComponents as well, because the component clause
                        // built from that list filters on c.system.
                        aComponents.Add(oSystem.ID);
                        aSystems.Add(oSystem.ID);
                        oSystem.ListWindowFieldDataManager = oManagerSystem;
                    }

                    if (RT.IsInstanceOfUsual(this.aItems[(int)uIndex - 1], symTdbComponent))
                    {
                        var oComponent = (TdbComponent)__Usual.ToObject(this.aItems[(int)uIndex - 1]);
                        oComponent.ListWindowFieldDataManager = oManagerComponent;
                        if (!RT.Empty(oComponent.StandardComponentId))
                        {
                            aStdComponents.Add(oComponent.StandardComponentId);
                        }
                    }
                }

                cWhereComponent = cWhereComponent + (aComponents.Any() ? " OR c.system IN (" + string.Join(", ", aComponents) + ") " : string.Empty);
                cWhereStandardComponent = cWhereStandardComponent + (aStdComponents.Any() ? " OR c.id IN (" + string.Join(", ", aStdComponents) + ") " : string.Empty);
                cWhereSystem = cWhereSystem + (aSystems.Any() ? " OR d.system_id IN (" + string.Join(", ", aSystems) + ") " : string.Empty);
            }
        }

        // Each final statement is the base select, AND the field clause, AND the item clause,
        // ordered by the four field keys. A failed query only writes debug output and leaves its
        // manager unbuilt, and the query is closed in both cases.
        var sqlComp = new SQLQuery(cSqlComponent + " AND (" + cWhereField + ") AND (" + cWhereComponent + ") ORDER BY flag_no, group_no, group_element_no, field_no", aWhereDataComponent, false);
        if (sqlComp.Success)
        {
            oManagerUniqueComponent.Build(sqlComp);
        }
        else
        {
            Lib.DebugOutput("ERROR: Unable to build manager for component");
        }

        sqlComp.Close();

        sqlComp = new SQLQuery(cSqlStandardComponent + " AND (" + cWhereField + ") AND (" + cWhereStandardComponent + ") ORDER BY flag_no, group_no, group_element_no, field_no", aWhereDataStandardComponent, false);
        if (sqlComp.Success)
        {
            oManagerStandardComponent.Build(sqlComp);
        }
        else
        {
            Lib.DebugOutput("ERROR: Unable to build manager for standard component");
        }

        sqlComp.Close();

        // The system query runs only when the single-component branch was not taken.
        if (!lSystem)
        {
            sqlComp = new SQLQuery(cSqlSystem + " AND (" + cWhereField + ") AND (" + cWhereSystem + ") ORDER BY flag_no, group_no, group_element_no, field_no", aWhereDataSystem, false);
            if (sqlComp.Success)
            {
                oManagerSystem.Build(sqlComp);
            }
            else
            {
                Lib.DebugOutput("ERROR: Unable to build manager for system");
            }

            sqlComp.Close();
        }
    }

    /// <summary>
    /// Copies the specification of one chosen component into the selected component. The chooser
    /// runs in single-select mode, and a result that holds anything other than exactly one
    /// component is aborted with debug output.
    /// </summary>
    public virtual void CopyComponentSpesificationFrom(params __Usual[] a)
    {
        var selectedDBRecord = this.GetSelectedDBRecord();
        if (!RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbComponent))
        {
            return;
        }

        var tdbComponent = (TdbComponent)selectedDBRecord;
        var aChosen = this._CopyComponentSpesification(false, Language.GetLang("LANG_COPY_COMPONENT_SPESIFICATION_FROM"));
        if (RT.Empty(aChosen))
        {
            return;
        }

        if (RT.ALen(aChosen) != 1U)
        {
            Lib.DebugOutput("ERROR: Wrong number of componens selected! Aborting");
            return;
        }

        var tdbComponent2 = (TdbComponent)__Usual.ToObject(aChosen[0]);
        // The confirmation names the source number first and the target number second. When the
        // copy reports failure after a yes answer, the method logs and returns before the refresh.
        if (Lib.YesNoBox(Language.GetLang("LANG_CONFIRM_CONTINUE"), Lib.StringMergeArray(Language.GetLang("LANG_CONFIRM_COPY_SPESIFICATION_1"), new __Array(new __Usual[]
            {
                tdbComponent2.Number,
                tdbComponent.Number
            })), this) && !tdbComponent.CopySpesificationFrom(tdbComponent2.ID))
        {
            Lib.DebugOutput("ERROR unable to copy component spesification");
            return;
        }

        // Refreshes the row and notifies the view window, so any detail showing the specification
        // can reload it.
        this.UpdateItem(tdbComponent);
        this.oTdbViewWindow.Notify(symSpesificationDataChanged);
    }

    /// <summary>
    /// Copies the selected component's specification into one or more chosen components. Targets
    /// that are not editable are removed with a warning, and the user confirms before anything is
    /// written.
    /// </summary>
    public virtual void CopyComponentSpesificationTo(params __Usual[] a)
    {
        string text = "";
        var dbrecord = this.GetSelectedDBRecord();
        if (!RT.IsInstanceOfUsual(new __Usual(dbrecord), symTdbComponent))
        {
            return;
        }

        var tdbComponent = (TdbComponent)dbrecord;
        var aItemToCopyTo = this._CopyComponentSpesification(true, Language.GetLang("LANG_COPY_COMPONENT_SPESIFICATION_TO"));
        aItemToCopyTo = this._GetEditableItems(aItemToCopyTo, symTdbComponent, symNumber, true);
        if (RT.Empty(aItemToCopyTo))
        {
            return;
        }

        uint num = RT.ALen(aItemToCopyTo);
        // With one target the message names both numbers; with several targets it names only the
        // source.
        if (num == 1U)
        {
            var tdbComponent2 = (TdbComponent)__Usual.ToObject(aItemToCopyTo[0]);
            text = Lib.StringMergeArray(Language.GetLang("LANG_CONFIRM_COPY_SPESIFICATION_1"), new __Array(new __Usual[]
            {
                tdbComponent.Number,
                tdbComponent2.Number
            }));
        }
        else
        {
            text = Lib.StringMerge(Language.GetLang("LANG_CONFIRM_COPY_SPESIFICATION_MULTIPLE"), tdbComponent.Number);
        }

        if (Lib.YesNoBox(Language.GetLang("LANG_CONFIRM_CONTINUE"), text, this))
        {
            Lib.ShowWaitCursor();
            for (uint num2 = 1U; num2 <= num; num2 += 1U)
            {
                var tdbComponent2 = (TdbComponent)__Usual.ToObject(aItemToCopyTo[(int)num2 - 1]);
                // When a copy fails on any target but the last, the user is asked whether to go
                // on. Answering no stops the loop before that row is refreshed, and later targets
                // are not touched. For example, with three targets and a failure on the second, a
                // no answer leaves the third unchanged. A failure on the last target asks nothing.
                if (!tdbComponent2.CopySpesificationFrom(tdbComponent.ID) && num2 < num &&
                    !Lib.YesNoBox(Language.GetLang("LANG_CONFIRM_CONTINUE"),
                        Language.GetLang("LANG_ERROR_OCCURRED_WHEN_COPYING_SPESIFICATION_QUERY_CONTINUE_NEXT"),
                        this))
                {
                    break;
                }

                this.UpdateItem(tdbComponent2);
            }

            Lib.ShowNormalCursor();
        }
    }

    /// <summary>
    /// Copies every selected component into every system the user picks. A single non-component in
    /// the selection aborts with a message before any dialog opens.
    /// </summary>
    public virtual void CopyComponentToSystem(params __Usual[] a)
    {
        var aSelected = this.GetSelectedDBRecords();
        __Array aSystems;
        uint uItems = RT.ALen(aSelected);
        if (uItems == 0U)
        {
            return;
        }

        for (uint uItem = 1U; uItem <= uItems; uItem += 1U)
        {
            if (!RT.IsInstanceOfUsual(aSelected[(int)uItem - 1], symTdbComponent))
            {
                Lib.InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_CAN_ONLY_COPY_COMPONENTS_TO_SYSTEM"), this);
                return;
            }
        }

        var tdbChooseSystemDialog = new TdbChooseSystemDialog(new __Usual(this), new __Usual(this.oProject));
        tdbChooseSystemDialog.Show(3);
        if (tdbChooseSystemDialog.Result == 1)
        {
            aSystems = tdbChooseSystemDialog.SelectedItems;
        }
        else
        {
            return;
        }

        Lib.ShowWaitCursor();
        uint uSystems = RT.ALen(aSystems);
        TdbComponent oComponentCopy;
        bool lSelectedWasReceiver;
        bool lSavedCopy;
        ISqlTransaction sqlTransaction = null;
        for (uint uSystem = 1U; uSystem <= uSystems; uSystem += 1U)
        {
            var tdbSystem = (TdbSystem)__Usual.ToObject(aSystems[(int)uSystem - 1]);
            // AScan returns a position above 0 when the target system is itself a row of this
            // list. Only then is each new copy added here.
            if (RT.AScan(this.aItems, new __Usual(tdbSystem)) > 0U)
            {
                lSelectedWasReceiver = true;
            }
            else
            {
                lSelectedWasReceiver = false;
            }

            for (uint uItem = 1U; uItem <= uItems; uItem += 1U)
            {
                var tdbComponent = (TdbComponent)__Usual.ToObject(aSelected[(int)uItem - 1]);
                // A component cannot be copied into its own system by this action. The pair gets a
                // message, and the remaining pairs are still processed.
                if (tdbComponent.SystemID == tdbSystem.ID)
                {
                    Lib.InformationBox(Language.GetLang("LANG_ERROR"),
                        Language.GetLang("LANG_CAN_ONLY_COPY_TO_ANOTHER_SYSTEM_USING_THIS_FUNCTION") + " " +
                        Language.GetLang("LANG_MAKE_COPY") + "\r\n" + tdbComponent.Number + " --> " +
                        tdbSystem.Number, this);
                }
                else
                {
                    lSavedCopy = false;
                    try
                    {
                        // Each copy runs in its own transaction. The copy keeps the source's run
                        // number, is attached to the target system and is saved. A failed save
                        // shows a message and detaches the copy again.
                        sqlTransaction = this.oProject.SqlExecuter.BeginTransaction();
                        oComponentCopy = (TdbComponent)tdbComponent.Copy();
                        oComponentCopy.RunNo = tdbComponent.RunNo;
                        tdbSystem.AddComponent(oComponentCopy);
                        lSavedCopy = oComponentCopy.Save(false);
                        if (!lSavedCopy)
                        {
                            Lib.InformationBox(Language.GetLang("LANG_ERROR"),
                                Language.GetLang("LANG_ERROR") + ": " +
                                Language.GetLang("LANG_COPY_COMPONENT_TO_ANOTHER_SYSTEM") + "\r\n" + tdbComponent.Number +
                                " --> " + tdbSystem.Number, this);
                            tdbSystem.DeleteComponent(oComponentCopy);
                        }
                    }
                    finally
                    {
                        // The finally commits only after a successful save and rolls back
                        // otherwise, including when an exception leaves the try.
                        if (lSavedCopy)
                        {
                            sqlTransaction.Commit();
                        }
                        else
                        {
                            sqlTransaction.Rollback();
                        }
                    }

                    // Add to list if the system is the current one
                    if (lSelectedWasReceiver && lSavedCopy)
                    {
                        // Add places the new row at its sorted position by number.
                        this.Add(oComponentCopy);
                    }
                }
            }
        }

        Lib.ShowNormalCursor();
    }

    /// <summary>
    /// Asks for a count in a one-field dialog that starts at 1, then copies the selected records
    /// that many times through _Copy.
    /// </summary>
    public override void CopyMultiple(params __Usual[] a)
    {
        int iNumber;
        var oChangeName = new _DialogWindow(new __Usual(this), 1, Language.GetLang("LANG_COPY_MULTIPLE"),
            new __Array(new __Usual[]
            {
                Language.GetLang("LANG_COUNT")
            }), new __Array(new __Usual[]
            {
                "S"
            }), new __Array(new __Usual[]
            {
                "1"
            }));
        oChangeName.Show(3);
        if (oChangeName.Result == 1)
        {
            // Val turns the text into a number; text that does not start with a number gives 0.
            iNumber = (int)RT.Val((string)oChangeName.Values[0]);
            this._Copy(this.GetSelectedDBRecords(), iNumber);
        }
    }

    /// <summary>
    /// Copies the selected systems to a location code chosen from the TdbManager's list. Components
    /// in the selection are skipped. The method returns silently when nothing is selected, when the
    /// user's TdbRights value is above 2, or when no locations exist.
    /// </summary>
    public virtual void CopyToAnotherLocation()
    {
        string cNewLocation = "";
        var aItemsToCopy = this.GetSelectedDBRecords();
        if (RT.Empty(aItemsToCopy))
        {
            return;
        }

        if ((int)this.oProject.User.TdbRights > 2)
        {
            return;
        }

        var aLocations = ((TdbManager)(object)this.oProject.TdbManager).Locations;
        if (RT.Empty(aLocations))
        {
            return;
        }

        var drawer = new DynamicGUIDrawer();
        var oLocationCB = new GUIElementComboBox(aLocations, 4);
        // The combo box starts at a value read from the first location entry.
        oLocationCB.DefaultVal = ((IIndexer)__Usual.ToObject(aLocations[0]))[1];
        drawer.Add(Language.GetLang("LANG_LOCATION_CODE"), new __Usual(oLocationCB));
        var dlg = new DynamicGUIDialog(new __Usual(this), 1, Language.GetLang("LANG_CHOOSE_LOCATION_CODE"), new __Usual(drawer));
        dlg.Show(3);
        // A dialog result other than 1, or an empty choice, ends the action before anything is
        // copied.
        if (__Usual.__InexactNotEquals(dlg.Result, 1) || RT.Empty(dlg.Values[0]))
        {
            return;
        }

        cNewLocation = (string)dlg.Values[0];
        uint uItems = RT.ALen(aItemsToCopy);
        Lib.ShowWaitCursor();
        for (uint uItem = 1U; uItem <= uItems; uItem += 1U)
        {
            var oItem = (DBRecord)__Usual.ToObject(aItemsToCopy[(int)uItem - 1]);
            if (RT.IsInstanceOfUsual(new __Usual(oItem), symTdbSystem))
            {
                // Each copy keeps the source's run number and takes the new location. It is shown
                // only after Save succeeds.
                var oLocation = (TdbSystem)oItem.Copy();
                if (!RT.Empty(oLocation))
                {
                    oLocation.RunNo = ((TdbSystem)oItem).RunNo;
                    oLocation.Location = cNewLocation;
                    if (oLocation.Save())
                    {
                        this.Add(oLocation);
                        // Besides the new list row, the saved copy is added as a level item
                        // through the owner window, but only when a view window is set.
                        if (RT.IsInstanceOf(oLocation, symTdbSystem) && !RT.Empty(this.oTdbViewWindow))
                        {
                            ((TdbViewWindow)__Usual.ToObject(this.Owner)).AddLevelItem(oLocation);
                        }
                    }
                }
            }
        }

        Lib.ShowNormalCursor();
    }

    /// <summary>
    /// Copies only the chosen fields of the selected component's specification into the chosen
    /// editable components. The order is: pick fields, pick targets, confirm, write, refresh.
    /// Cancelling or choosing nothing at any step ends the action.
    /// </summary>
    public virtual void CopyPartOfComponentSpesificationTo(params __Usual[] a)
    {
        string cSql = "";
        var aWhereData = new __Array(new __Usual[0]);
        string cMessage = "";
        var dbrecord = this.GetSelectedDBRecord();
        if (!RT.IsInstanceOfUsual(new __Usual(dbrecord), symTdbComponent))
        {
            return;
        }

        var oSelectFields = (TdbComponent)dbrecord;
        var tdbDynFieldSelectorDialog = new TdbDynFieldSelectorDialog(this, this.oProject);
        tdbDynFieldSelectorDialog.Caption = Language.GetLang("LANG_CHOOSE_SPESIFICATION_TO_COPY");
        tdbDynFieldSelectorDialog.Show(3);
        __Array aFields;
        if (tdbDynFieldSelectorDialog.Result == 1)
        {
            aFields = tdbDynFieldSelectorDialog.SelectedFields;
        }
        else
        {
            return;
        }

        if (RT.Empty(aFields))
        {
            return;
        }

        var aItemsToCopyTo = this._CopyComponentSpesification(true, Language.GetLang("LANG_COPY_COMPONENT_SPESIFICATION_TO"));
        aItemsToCopyTo = this._GetEditableItems(aItemsToCopyTo, symTdbComponent, symNumber, true);
        if (RT.Empty(aItemsToCopyTo))
        {
            return;
        }

        uint uItems = RT.ALen(aItemsToCopyTo);
        TdbComponent oToComponent;
        if (uItems == 1U)
        {
            oToComponent = (TdbComponent)__Usual.ToObject(aItemsToCopyTo[0]);
            cMessage = Lib.StringMergeArray(Language.GetLang("LANG_CONFIRM_COPY_SPESIFICATION_1"), new __Array(new __Usual[]
            {
                oSelectFields.Number,
                oToComponent.Number
            }));
        }
        else
        {
            cMessage = Lib.StringMerge(Language.GetLang("LANG_CONFIRM_COPY_SPESIFICATION_MULTIPLE"), oSelectFields.Number);
        }

        if (Lib.YesNoBox(Language.GetLang("LANG_CONFIRM_CONTINUE"), cMessage, this))
        {
            Lib.ShowWaitCursor();
            cSql = "";
            uint uFields = RT.ALen(aFields);
            for (uint uIndex = 1U; uIndex <= uItems; uIndex += 1U)
            {
                oToComponent = (TdbComponent)__Usual.ToObject(aItemsToCopyTo[(int)uIndex - 1]);
                for (uint uField = 1U; uField <= uFields; uField += 1U)
                {
                    var oFieldCache = (FieldCache)__Usual.ToObject(aFields[(int)uField - 1]);
                    // Each target and field pair becomes one call to the copy function with six
                    // parameters: source id, target id and the four field keys. For example, two
                    // targets and three fields give six statements and thirty-six parameters in a
                    // single query.
                    cSql += "SELECT tdb_copy_component_spesification_field(?,?,?,?,?,?); ";
                    RT.AAdd(aWhereData, oSelectFields.ID);
                    RT.AAdd(aWhereData, oToComponent.ID);
                    RT.AAdd(aWhereData, oFieldCache.FlagNo);
                    RT.AAdd(aWhereData, oFieldCache.GroupNo);
                    RT.AAdd(aWhereData, oFieldCache.GroupElementNo);
                    RT.AAdd(aWhereData, oFieldCache.FieldNo);
                }
            }

            // All the statements go to the server as one query. A failure is only written to debug
            // output.
            var oSql = new SQLQuery(cSql, aWhereData, false);
            if (!oSql.Success)
            {
                Lib.DebugOutput("ERROR unable to copy component");
            }

            oSql.Close();

            // The targets are refreshed whether or not the query succeeded.
            for (uint uIndex = 1U; uIndex <= uItems; uIndex += 1U)
            {
                oToComponent = (TdbComponent)__Usual.ToObject(aItemsToCopyTo[(int)uIndex - 1]);
                this.UpdateItem(oToComponent);
            }

            Lib.ShowNormalCursor();
        }
    }

    /// <summary>
    /// Links the editable selected components to a standard component through the choose manager.
    /// Non-editable components are dropped with a warning. An empty result from the manager ends
    /// the action without a refresh.
    /// </summary>
    public virtual void CreateStandardComponentData(params __Usual[] a)
    {
        var aSelected = this.GetSelectedEditableComponents(true);
        if (RT.Empty(this.oChooseManager.ChooseStandardComponentForItems(aSelected)))
        {
            return;
        }

        Lib.ShowWaitCursor();
        uint num = RT.ALen(aSelected);
        for (uint num2 = 1U; num2 <= num; num2++)
        {
            this.UpdateItem((DBItem)__Usual.ToObject(aSelected[(int)num2 - 1]));
        }

        // The rows are refreshed before the view window is told that standard components changed.
        this.oTdbViewWindow.Notify(symStandardComponentChanged);
        Lib.ShowNormalCursor();
    }

    public virtual void CreateStandardComponentFromUniqueComponent(params __Usual[] a)
    {
        var dbrecord = this.GetSelectedDBRecord();
        if (!RT.IsInstanceOfUsual(new __Usual(dbrecord), symTdbComponent))
        {
            return;
        }

        var tdbComponent = (TdbComponent)dbrecord;
        var tdbStandardComponent = new TdbStandardComponent(0, this.oProject);
        var tdbNewStandardComponentDetailDialog = new TdbNewStandardComponentDetailDialog(new __Usual(this), new __Usual(this.oProject), new __Usual(tdbStandardComponent));
        tdbStandardComponent.Name = tdbComponent.Name;
        tdbStandardComponent.Description = tdbComponent.Description;
        tdbStandardComponent.AlternativeNo = tdbComponent.AlternativeNo;
        tdbStandardComponent.ProductName = tdbComponent.ProductName;
        tdbStandardComponent.ManufacturerId = tdbComponent.ManufacturerId;
        tdbStandardComponent.ManufacturerName = tdbComponent.ManufacturerName;
        tdbStandardComponent.ManufacturerOrgNo = tdbComponent.ManufacturerOrgNo;
        tdbStandardComponent.SupplierId = tdbComponent.SupplierId;
        tdbStandardComponent.SupplierName = tdbComponent.SupplierName;
        tdbStandardComponent.SupplierOrgNo = tdbComponent.SupplierOrgNo;
        tdbNewStandardComponentDetailDialog.Load(tdbStandardComponent, true);
        tdbNewStandardComponentDetailDialog.Show(3);
        if (tdbNewStandardComponentDetailDialog.Result == 1 && tdbStandardComponent.Save())
        {
            tdbStandardComponent.CopySpesificationFromComponent(tdbComponent);
            tdbStandardComponent.MoveFilesFromComponent(tdbComponent);
            tdbComponent.MakeStandard(tdbStandardComponent, false);
            var tdbStandardComponentClassification = new TdbStandardComponentClassification(0, this.oProject);
            tdbStandardComponentClassification.Classification = tdbComponent.ClassificationId;
            tdbStandardComponentClassification.StandardComponentId = tdbStandardComponent.ID;
            tdbStandardComponentClassification.Save();
            this.UpdateItem(tdbComponent);
            this.oTdbViewWindow.Notify(symSpesificationDataChanged);
        }
    }

    /// <summary>
    /// Removes the standard component link from the editable selected components through the choose
    /// manager, then refreshes those rows and notifies the view window.
    /// </summary>
    public virtual void DropStandardComponentData(params __Usual[] a)
    {
        var aSelected = this.GetSelectedEditableComponents(true);
        var num = RT.ALen(aSelected);
        this.oChooseManager.ClearChooseStandardComponentForItems(aSelected);
        Lib.ShowWaitCursor();
        for (uint num2 = 1U; num2 <= num; num2++)
        {
            this.UpdateItem((DBItem)__Usual.ToObject(aSelected[(int)num2 - 1]));
        }

        this.oTdbViewWindow.Notify(symStandardComponentChanged);
        Lib.ShowNormalCursor();
    }

    /// <summary>
    /// Editable components of the current selection, with a warning that lists the ones left out.
    /// </summary>
    public virtual __Array GetSelectedEditableComponents(bool lWarnIfCantEditAll)
    {
        return this._GetEditableItems(this.GetSelectedDBRecords(), symTdbComponent, symNumber, lWarnIfCantEditAll);
    }

    /// <summary>
    /// Same filter as above, applied to systems.
    /// </summary>
    public virtual __Array GetSelectedEditableSystems(bool lWarnIfCantEditAll)
    {
        return this._GetEditableItems(this.GetSelectedDBRecords(), symTdbSystem, symNumber, lWarnIfCantEditAll);
    }

    /// <summary>
    /// Selects, in the view window, the system the selection belongs to: the system itself, or the
    /// owner of a selected component.
    /// </summary>
    public virtual void GoTo(params __Usual[] a)
    {
        var selectedDBRecord = this.GetSelectedDBRecord();
        TdbSystem tdbSystem = null;
        if (RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbSystem))
        {
            tdbSystem = (TdbSystem)selectedDBRecord;
        }
        else if (RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbComponent))
        {
            tdbSystem = (TdbSystem)((TdbComponent)selectedDBRecord).System;
        }

        if (!RT.Empty(tdbSystem) && !RT.Empty(this.oTdbViewWindow))
        {
            this.oTdbViewWindow.SelectLevelItem(tdbSystem);
        }
    }

    /// <summary>
    /// Opens the standard component of the selected component in the view window. Unique components
    /// return at once, and so does an empty lookup.
    /// </summary>
    public virtual void GoToStandardComponent(params __Usual[] a)
    {
        var selectedDBRecord = this.GetSelectedDBRecord();
        if (!RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbComponent))
        {
            return;
        }

        var oComponent = (TdbComponent)selectedDBRecord;
        if (oComponent.IsUnique)
        {
            return;
        }

        var standardComponent = oComponent.GetStandardComponent();
        if (!RT.Empty(standardComponent))
        {
            this.oTdbViewWindow.SelectStandardComponent(standardComponent);
        }
    }

    public override int GetImageIndex(DBRecord oItem)
    {
        return base.GetImageIndex(oItem);
    }

    /// <summary>
    /// Rows never get an overlay image.
    /// </summary>
    public override int GetOverlayImageIndex(DBRecord oItem)
    {
        return 0;
    }

    /// <summary>
    /// Starts a drag of the selected records through the view window. While the view window flags a
    /// fake drag event, the handler returns NIL without calling the base class.
    /// </summary>
    public override unsafe __Usual ListViewItemDrag(params __Usual[] a)
    {
        var oEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        if (this.oTdbViewWindow.FakeDragEvent)
        {
            // Stop subclass
            return __Usual._NIL;
        }

        var result = base.ListViewItemDrag(oEvent);
        // The view window returns the window that takes the drag. When it returns one, the cursor
        // is shown and the mouse is captured by that window, so later mouse input goes there.
        var window = (VO.Window)__Usual.ToObject(this.oTdbViewWindow.StartDrag(new __Usual(this), this.GetSelectedDBRecords()));
        if (!RT.Empty(window))
        {
            Win32.ShowCursor(true);
            Win32.SetCapture(window.Handle());
        }

        return result;
    }

    /// <summary>
    /// Sets the enabled state of the context menu items from the toolbar and the current selection,
    /// and always ends in the base handler. Events whose Menu is not a _Menu go straight to the
    /// base handler.
    /// </summary>
    public override __Usual MenuInit(params __Usual[] a)
    {
        var oMenuInitEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        if (!RT.IsInstanceOfUsual(RT.IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"), symMenuClass))
        {
            return base.MenuInit(oMenuInitEvent);
        }

        var __m = (_Menu)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"));
        // The first two items follow the toolbar's state for the same ids, read through a
        // late-bound IsEnabled call.
        if ((bool)RT.__InternalSend(this.oTdbViewWindow.ToolBar, "IsEnabled", new __Usual[] { 1230, symMenuItemId }))
        {
            __m.EnableItem(1230);
        }
        else
        {
            __m.DisableItem(1230);
        }

        if ((bool)RT.__InternalSend(this.oTdbViewWindow.ToolBar, "IsEnabled", new __Usual[] { 1240, symMenuItemId }))
        {
            __m.EnableItem(1240);
        }
        else
        {
            __m.DisableItem(1240);
        }

        var selectedDBRecord = this.GetSelectedDBRecord();
        // With no selection, the selection items are disabled. With a selection, two of them are
        // enabled and the third needs the selection to be a system.
        if (RT.Empty(selectedDBRecord))
        {
            __m.DisableItem(1229);
            __m.DisableItem(1231);
            __m.DisableItem(1368);
        }
        else
        {
            __m.EnableItem(1229);
            __m.EnableItem(1231);
            if (RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbSystem))
            {
                __m.EnableItem(1368);
            }
            else
            {
                __m.DisableItem(1368);
            }
        }

        // Item 1233 needs a selected record that is editable.
        if (!RT.Empty(selectedDBRecord) && selectedDBRecord.Editable)
        {
            __m.EnableItem(1233);
        }
        else
        {
            __m.DisableItem(1233);
        }

        // These items need exactly one selected row that is a component. Item 1289 also needs the
        // component not to be unique.
        if (RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbComponent) &&
            this.oListView.SelectedCount == 1)
        {
            __m.EnableItem(1250);
            if (!((TdbComponent)selectedDBRecord).IsUnique)
            {
                __m.EnableItem(1289);
            }
            else
            {
                __m.DisableItem(1289);
            }
        }
        else
        {
            __m.DisableItem(1250);
            __m.DisableItem(1289);
        }

        // Item 1288 is enabled only for one editable unique component. When this outer test fails,
        // the item keeps whatever state it already had.
        if (RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbComponent) &&
            this.oListView.SelectedCount == 1 && selectedDBRecord.Editable)
        {
            if (((TdbComponent)selectedDBRecord).IsUnique)
            {
                __m.EnableItem(1288);
            }
            else
            {
                __m.DisableItem(1288);
            }
        }

        // These three items need the selection to be a component, whatever the number of selected
        // rows.
        if (RT.IsInstanceOfUsual(new __Usual(selectedDBRecord), symTdbComponent))
        {
            __m.EnableItem(1251);
            __m.EnableItem(1285);
            __m.EnableItem(1286);
        }
        else
        {
            __m.DisableItem(1251);
            __m.DisableItem(1285);
            __m.DisableItem(1286);
        }

        // Item 1248 needs exactly one selected row.
        if (this.oListView.SelectedCount == 1)
        {
            __m.EnableItem(1248);
        }
        else
        {
            __m.DisableItem(1248);
        }

        return base.MenuInit(oMenuInitEvent);
    }

    /// <summary>
    /// After the base drag handling, the cursor is set to the standard no-entry cursor and NIL is
    /// returned.
    /// </summary>
    public override unsafe __Usual MouseDrag(params __Usual[] a)
    {
        var oMouseEvent = a != null && a.Length >= 1 ? a[0] : __Usual._NIL;
        base.MouseDrag(oMouseEvent);
        Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_NO)));
        return __Usual._NIL;
    }

    /// <summary>
    /// Removes a record from the list and tells the view window to remove its level item. Nothing
    /// else happens when the base class reports that the record was not removed.
    /// </summary>
    public override bool Remove(DBRecord oDBRecord)
    {
        TdbSystem tdbSystem = null;
        var flag = base.Remove(oDBRecord);
        if (flag)
        {
            if (RT.IsInstanceOf(oDBRecord, symTdbSystem))
            {
                tdbSystem = (TdbSystem)oDBRecord;
                var aComponents = tdbSystem.Components;
                var num = RT.ALen(aComponents);
                for (uint num2 = 1U; num2 <= num; num2 += 1U)
                {
                    // Removing a system also removes each of its components still listed. ADel
                    // shifts the later elements up, ASize drops the freed last slot, and the row
                    // is removed from the view with the REMOVE kind.
                    var num3 = RT.AScan(this.aItems, aComponents[(int)num2 - 1]);
                    if (num3 != 0U)
                    {
                        RT.ADel(this.aItems, num3);
                        RT.ASize(this.aItems, RT.ALen(this.aItems) - 1U);
                        this._UpdateItem((DBRecord)__Usual.ToObject(aComponents[(int)num2 - 1]), symRemove);
                    }
                }
            }

            this.oTdbViewWindow.RemoveLevelItem(tdbSystem);
        }

        return flag;
    }

    /// <summary>
    /// Refreshes a row only when the list view holds it; records that are not shown are ignored.
    /// Updating a system also refreshes each of its components that is listed, using the UPDATE
    /// kind.
    /// </summary>
    public override void UpdateItem(DBItem oItem)
    {
        if (RT.Empty(this.oListView.Seek(new __Usual(oItem), 1)))
        {
            return;
        }

        base.UpdateItem(oItem);
        if (!RT.IsInstanceOfUsual(new __Usual(oItem), symTdbSystem))
        {
            return;
        }

        var aComponents = ((TdbSystem)oItem).Components;
        var num = RT.ALen(aComponents);
        for (uint num2 = 1U; num2 <= num; num2 += 1U)
        {
            if (RT.Empty(this.oListView.Seek(aComponents[(int)num2 - 1], 1)))
                continue;
            this._UpdateItem((DBRecord)__Usual.ToObject(aComponents[(int)num2 - 1]), symUpdate);
        }
    }
}
