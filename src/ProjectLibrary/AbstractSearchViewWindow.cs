/*
 * Runs a dialog where the user builds a search from rows of field, operator and value controls,
 * joined by one AND/OR scope, and can save, reload or delete the resulting filters through a
 * manager. A subclass supplies the searchable attributes by overriding BuildSearchFields, which
 * the constructor calls before drawing the first row. Picking a field in a row goes through
 * ListBoxSelect to LoadSearchAttribute, which fills the operator list and swaps the value control
 * to suit the attribute's value type; picking an operator may swap the value control again. Search
 * either keeps a chosen saved filter or has _BuildQueryParts turn every filled row into join and
 * where parts, then ends the dialog with 1, while Cancel ends it with 0. All row state lives in
 * aSelectionRows, whose per-row column positions come from the *_INDEX fields.
 */
using XSharp;
using VO;
using VOWin32APILibrary;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using XSharp.RT;
using Languages;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;

/// <summary>
/// Base dialog that subclasses specialise by overriding BuildSearchFields and, when no saved-search
/// type reaches the constructor, by assigning oManager before Show runs, since Show loads the saved
/// filters from it.
/// </summary>
public class AbstractSearchViewWindow : DialogWindow
{
    /// <summary>
    /// Builds no controls and leaves every field at its default; only the other constructor sets up
    /// rows, buttons and column indexes.
    /// </summary>
    public AbstractSearchViewWindow()
    {
    }

    /// <summary>
    /// Builds the search dialog: the search fields of the subclass, the first selection row at the
    /// top, and at the bottom the AND/OR scope, the saved filters with their description, and the
    /// save, delete, search and cancel buttons. A saved-search type gives the window a manager of
    /// its own for the saved filters; otherwise the subclass sets oManager (its project manager).
    /// As a dynamic-search sub-window the dialog sits in a pane and closes its owner's owner.
    /// </summary>
    public AbstractSearchViewWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lModal = true, string cSavedReportType = null, bool lUsedAsDynSearchSubWin = false)
        : base(oOwner, "IDD_DEFDLG", lModal)
    {
        this.oProject = oProject;
        this.lUsedAsDynSearchSubWin = lUsedAsDynSearchSubWin;
        // Column positions inside each row array are 1-based and must be set before
        // AddNewSelectionRow runs at the end of this constructor. Position 1 holds the chosen
        // search attribute, 2 to 6 the field, operator and value elements and the remove and add
        // buttons.
        SEARCH_ATTRIB_INDEX = 1;
        FIELD_INDEX = 2;
        OPERATOR_INDEX = 3;
        VALUE_INDEX = 4;
        REMOVE_INDEX = 5;
        ADD_INDEX = 6;
        // Starts with no rows; AddNewSelectionRow treats an empty list as the signal to compute
        // the layout from the canvas.
        aSelectionRows = new __Array(new __Usual[] {});
        // A non-empty saved-search type gets a new manager tagged with that type, which
        // LoadSavedFilters, _BuildQueryParts and the save and delete paths later use.
        if (!Empty(cSavedReportType))
        {
            oManager = new OldManager(oProject);
            oManager.SavedSearchType = cSavedReportType;
        }
        Caption = Language.GetLang("LANG_SEARCH");
        Size = new VO.Dimension(new __Usual[] { 640, 400 });
        // Canvas width drives the right alignment below: with a width of 620, Search sits at X 420
        // and Cancel at X 520, each 90 wide.
        int nWidth = (int)IVarGet(__Usual.ToObject(this.CanvasArea), "Width");

        oSaveFilterPB = new VO.PushButton(this, -1, new VO.Point(new __Usual[] { 10, 10 }), new VO.Dimension(new __Usual[] { 100, 24 }), Language.GetLang("LANG_SAVE"));
        // Each hyperlabel symbol matches the method of this window that handles the button:
        // SaveFilter, DeleteFilter, Search and Cancel.
        oSaveFilterPB.HyperLabel = new VO.HyperLabel(new __Usual[] { new __Symbol("SaveFilter"), Language.GetLang("LANG_SAVE"), "", "" });
        oDeleteFilterPB = new VO.PushButton(this, -1, new VO.Point(new __Usual[] { 120, 10 }), new VO.Dimension(new __Usual[] { 100, 24 }), Language.GetLang("LANG_DELETE"));
        oDeleteFilterPB.HyperLabel = new VO.HyperLabel(new __Usual[] { new __Symbol("DeleteFilter"), Language.GetLang("LANG_DELETE"), "", "" });
        oSearchPB = new VO.PushButton(this, -1, new VO.Point(new __Usual[] { nWidth - 200, 10 }), new VO.Dimension(new __Usual[] { 90, 24 }), Language.GetLang("LANG_SEARCH"));
        oSearchPB.HyperLabel = new VO.HyperLabel(new __Usual[] { new __Symbol("Search"), Language.GetLang("LANG_SEARCH"), "", "" });
        VO.PushButton oCancelPB = new VO.PushButton(this, -1, new VO.Point(new __Usual[] { nWidth - 100, 10 }), new VO.Dimension(new __Usual[] { 90, 24 }), Language.GetLang("LANG_CANCEL"));
        oCancelPB.HyperLabel = new VO.HyperLabel(new __Usual[] { new __Symbol("Cancel"), Language.GetLang("LANG_CANCEL"), "", "" });
        // These start disabled; LoadSearchAttribute enables Search once a row has a field, and
        // _SavedFilterSelected turns Save, Delete and Search on or off as selections change.
        oSaveFilterPB.Disable();
        oDeleteFilterPB.Disable();
        oSearchPB.Disable();

        // Filled by LoadSavedFilters when the window is shown; its item values are
        // SearchViewWindowResult objects, with NIL for the placeholder.
        oSavedFiltersCB = new VO.ComboBox(this, -1, new VO.Point(new __Usual[] { 10, 45 }), new VO.Dimension(new __Usual[] { 250, 200 }));
        // Spans the rest of the width and stays hidden until a saved filter is selected.
        oSavedFilterDesc = new VO.FixedText(this, -1, new VO.Point(new __Usual[] { 270, 45 }), new VO.Dimension(new __Usual[] { nWidth - 280, 20 }), "");
        oSavedFilterDesc.Hide();

        DynamicGUIDrawer oScopeDrawer = new DynamicGUIDrawer(new __Usual[] {});
        // Each option pairs a display text with the stored value; the values keep their
        // surrounding spaces, which _BuildQueryParts trims to AND or OR and AddNewSelectionRow
        // compares exactly against " OR ".
        oScopeGE = new GUIElementRadio(new __Usual[] { new __Array(new __Usual[] { new __Array(new __Usual[] { Language.GetLang("LANG_AND"), " AND " }), new __Array(new __Usual[] { Language.GetLang("LANG_OR"), " OR " }) }), "", false, "", 3 });
        oScopeDrawer.Add(new __Usual[] { oScopeGE });
        oScopeDrawer.Draw(new __Usual[] { this, new VO.Point(new __Usual[] { 10, 100 }) });
        oScopeGE.Value = " AND ";

        // Order matters: the subclass list of search fields must exist before the first row, whose
        // field combo is built from it.
        this.BuildSearchFields();
        this.AddNewSelectionRow();
    }

    #region Internal Methods
    /// <summary>
    /// Counts every row in aSelectionRows, including rows whose field is not chosen yet.
    /// </summary>
    public virtual uint NumberOfSelectionRows
    {
        get
        {
            return ALen(aSelectionRows);
        }
    }

    
    /// <summary>
    /// Set by Search or by picking a saved filter; it is null until then and is reset to null
    /// whenever a row's field is chosen or the saved-filter selection is cleared.
    /// </summary>
    public virtual SearchViewWindowResult SearchBuilderResult
    {
        get
        {
            return oResult;
        }
    }


    /// <summary>
    /// Builds a new result from the rows on screen, ignoring any selected saved filter; used by
    /// Search when none is chosen and by SaveFilter.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual SearchViewWindowResult _BuildQueryParts(params __Usual[] a)
    {
        SearchViewWindowResult oResult;
        AbstractSearchAttribute oSearchAttribute;
        string cWhereClause;
        __Array aJoinParams;
        uint nRow;
        cWhereClause = "";
        oResult = new SearchViewWindowResult(0, oProject);
        // Rows without an attribute (placeholder, separator or cleared rows) are skipped, so a
        // dialog with no chosen field yields a result with no parts.
        for (nRow = 1; nRow <= ALen(aSelectionRows); nRow++)
        {
            if (IsInstanceOfUsual(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)SEARCH_ATTRIB_INDEX - 1], typeof(Torvoza.Galtenix.Classes.AbstractSearchAttribute).Name))
            {
                oSearchAttribute = ((AbstractSearchAttribute)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)SEARCH_ATTRIB_INDEX - 1]));
                // Each of the three clauses gets its own new parameter array, filled by the
                // attribute call and handed over with that clause text, so parameters of one part
                // never mix with another.
                aJoinParams = new __Array(new __Usual[] {});
                cWhereClause = oSearchAttribute.GetFromLeftJoinClause(aJoinParams);
                oResult.AddLeftFromPart(cWhereClause, aJoinParams);
                aJoinParams = new __Array(new __Usual[] {});
                cWhereClause = oSearchAttribute.GetFromJoinClause(aJoinParams);
                oResult.AddFromPart(cWhereClause, aJoinParams);
                aJoinParams = new __Array(new __Usual[] {});
                // The SQL condition uses the operator's stored value and the value element's
                // value, not their display texts.
                cWhereClause = oSearchAttribute.GetWhereCondition(aJoinParams, (string)IVarGet(__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)OPERATOR_INDEX - 1]), "Value"), IVarGet(__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)VALUE_INDEX - 1]), "VALUE"));
                // Besides the SQL parts this passes readable forms: the trimmed scope (" OR "
                // becomes "OR"), the attribute name, the lower-cased operator text and the trimmed
                // value text. The same scope goes to every row, so all rows are joined either by
                // AND or by OR.
                oResult.AddWhereCondition(AllTrim((string)oScopeGE.Value), cWhereClause, aJoinParams, oSearchAttribute.Name, Lower((string)IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)OPERATOR_INDEX - 1]), "Control")), "TextValue")), AllTrim(AsString(IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)VALUE_INDEX - 1]), "Control")), "TextValue"))));
            }
        }
        // Tags the result with the manager's saved-search type, so oManager must be set by now.
        oResult.SavedReportType = oManager.SavedSearchType;
        return oResult;
        
    }

    /// <summary>
    /// 1-based column positions within each row array, set in the constructor; every row accessor
    /// in this class goes through them.
    /// </summary>
    protected uint SEARCH_ATTRIB_INDEX;
    protected uint FIELD_INDEX;
    protected uint OPERATOR_INDEX;
    protected uint VALUE_INDEX;
    protected uint REMOVE_INDEX;
    protected uint ADD_INDEX;

    /// <summary>
    /// Resets one row to its unchosen state without removing it from the dialog.
    /// </summary>
    public virtual void _ClearSearchRow(uint nRow)
    {
        GUIElement oSearchValueGE;
        GUIElementComboBox oOperatorGE;
        GUIElement oSearchFieldGE;
        VO.ComboBox oCB = default(VO.ComboBox);
        bool lIsSearchFieldComboBox;

        oSearchFieldGE = ((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)FIELD_INDEX - 1]));
        oOperatorGE = ((GUIElementComboBox)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)OPERATOR_INDEX - 1]));
        oSearchValueGE = ((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)VALUE_INDEX - 1]));
        lIsSearchFieldComboBox = false;
        // The field element is a combo in normal mode but read-only text in sub-window mode, so it
        // is reset differently.
        if (IsInstanceOfUsual(oSearchFieldGE, typeof(GUIElementComboBox).Name))
        {
            lIsSearchFieldComboBox = true;
            oCB = ((VO.ComboBox)(oSearchFieldGE.Control));
        }
        if (lIsSearchFieldComboBox)
        {
            // Item 1 is the "choose search field" placeholder.
            oCB.CurrentItemNo = 1;
        }
        else
        {
            oSearchFieldGE.Clear();
        }
        oOperatorGE.Clear();
        oOperatorGE.SetReadOnly(true);
        oSearchValueGE.Clear();
        oSearchValueGE.SetReadOnly(true);
        ((IIndexer)aSelectionRows[(int)nRow - 1])[(int)SEARCH_ATTRIB_INDEX - 1] = __Usual._NIL;
        // Read-only add button keeps a new row from being added below an empty one.
        __InternalSend(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)ADD_INDEX - 1], "SetReadOnly", new __Usual[] { true });
        uint nRow2;
        bool lHidden = true;
        // Save and Search are switched off only when no row keeps an attribute; with one filled
        // row left they stay as they were, and Delete is untouched.
        for(nRow2 = 1;nRow2 <= ALen(aSelectionRows); nRow2++)
        {
            if (!Empty(((IIndexer)aSelectionRows[(int)nRow2 - 1])[(int)SEARCH_ATTRIB_INDEX - 1]))
            {
                lHidden = false;
                break;
            }
        }
        if (lHidden)
        {
            oSaveFilterPB.Disable();
            oSearchPB.Disable();

        }
        return ;
    }

    /// <summary>
    /// Keeps the "+" button only on the last row and the first row's "-" disabled while it is the
    /// only row. Example: after a third row is added, row 2's add button is hidden and row 3's
    /// shown, while row 1's remove button was enabled when the second row appeared.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void _EnableDisableLastButtons(params __Usual[] a)
    {
        uint nLastRow;
        nLastRow = ALen(aSelectionRows);
        if (nLastRow == 1)
        {
            ((GUIElementButton)__Usual.ToObject(((IIndexer)aSelectionRows[0])[(int)REMOVE_INDEX - 1])).Disable();
        }
        if (nLastRow == 2)
        {
            ((GUIElementButton)__Usual.ToObject(((IIndexer)aSelectionRows[0])[(int)REMOVE_INDEX - 1])).Enable();
        }
        // Hides the previous row's add button; the last row's add button is then shown, which also
        // restores it when a removal makes a middle row the last one.
        if (nLastRow >= 2)
        {
            ((GUIElementButton)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nLastRow - 1 - 1])[(int)ADD_INDEX - 1])).Hide();
        }
        ((GUIElementButton)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nLastRow - 1])[(int)ADD_INDEX - 1])).SelectButton.Show();
        return ;
    }

    /// <summary>
    /// Returns the 1-based row whose element in column nColToSearch contains the control, or 0 for
    /// an empty control or no match; callers read 0 as "not in this column".
    /// </summary>
    public virtual uint _GetRowIndexFromControl(VO.Control oCon, uint nColToSearch)
    {
        uint nRow;
        if (Empty(oCon))
        {
            return 0;
        }
        for (nRow = 1; nRow <= ALen(aSelectionRows); nRow++)
        {
            if (((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)nColToSearch - 1])).ContainsControl(oCon))
            {
                return nRow;
            }
        }
        return 0;

    }

    /// <summary>
    /// Reacts to a new operator only for attributes with a date or fixed-choice combo value; other
    /// value types keep their element whatever operator is chosen.
    /// </summary>
    public virtual void _OperatorValueSelected(uint nRow)
    {
        AbstractSearchAttribute oSearchAttribute;
        VO.Dimension psValD;
        GUIElement oOperatorGE;
        GUIElement oSrcValueGE;
        GUIElement oTrgValueGE;
        DynamicGUIDrawer oDGUIDrawer;
        bool lCreateEmptyField = false;

        oSearchAttribute = ((AbstractSearchAttribute)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)SEARCH_ATTRIB_INDEX - 1]));
        oOperatorGE = ((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)OPERATOR_INDEX - 1]));
        oSrcValueGE = ((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)VALUE_INDEX - 1]));
        if (oSearchAttribute.ValueFieldType == ValueFieldType.DateTime)
        {
            // For dates, IS NULL needs no value, so the picker is swapped for a fixed "not set"
            // text; any other operator on a row showing that text swaps back to a picker
            // defaulting to today. If the shown element already suits the operator nothing is
            // redrawn.
            lCreateEmptyField = oOperatorGE.Value == "IS NULL" && !IsInstanceOfUsual(oSrcValueGE, typeof(GUIElementFixedText).Name);
            if ((
            !(oOperatorGE.Value == "IS NULL") && IsInstanceOfUsual(oSrcValueGE, typeof(GUIElementFixedText).Name)) || (lCreateEmptyField))
            {
                // The old element is hidden, not destroyed; the new one takes its size and is
                // drawn at its X, with Y from the operator element's origin plus its height.
                psValD = new VO.Dimension(new __Usual[] { oSrcValueGE.Size.Width, oSrcValueGE.Size.Height });
                oSrcValueGE.Hide();
                if(lCreateEmptyField)
                {
                    oTrgValueGE = new GUIElementFixedText(new __Usual[] {Language.GetLang("LANG_NOTSET")});
                }
                else
                {
                    oTrgValueGE = new GUIElementDateTimePicker(new __Usual[] { __Usual._NIL, __Usual._NIL, __Usual._NIL, psValD });
                    oTrgValueGE.DefaultVal = Today();
                }
                oDGUIDrawer = new DynamicGUIDrawer(new __Usual[] {});
                oDGUIDrawer.Add(new __Usual[] {oTrgValueGE});
                oDGUIDrawer.Draw(new __Usual[] {this, new VO.Point(new __Usual[] {oSrcValueGE.Origin.X, oOperatorGE.Origin.Y + oOperatorGE.Size.Height})});
                ((IIndexer)aSelectionRows[(int)nRow - 1])[(int)VALUE_INDEX - 1] = oTrgValueGE;
            }

        }
        else if (oSearchAttribute.ValueFieldType == ValueFieldType.Combobox)
        {
            bool noreEmptyCB;
            // For fixed-choice combos, = and <> need one of the value options while any other
            // operator gets free text; each flag is set only when the shown element is of the
            // other kind.
            noreEmptyCB = (oOperatorGE.Value == "=" || oOperatorGE.Value == "<>") && !IsInstanceOfUsual(oSrcValueGE, typeof(GUIElementComboBox).Name);
            lCreateEmptyField = (__Usual.__InexactNotEquals(oOperatorGE.Value, "=") && __Usual.__InexactNotEquals(oOperatorGE.Value, "<>")) && IsInstanceOfUsual(oSrcValueGE, typeof(GUIElementComboBox).Name);
            if (noreEmptyCB || lCreateEmptyField)
            {
                psValD = new VO.Dimension(new __Usual[] { oSrcValueGE.Size.Width, oSrcValueGE.Size.Height });
                oSrcValueGE.Hide();
                if(noreEmptyCB)
                {
                    oTrgValueGE = new GUIElementComboBox(new __Usual[] { oSearchAttribute.ValueOptions, 4, psValD, "", false});
                }
                else
                {
                    oTrgValueGE = new GUIElementText(new __Usual[] { psValD});
                }

                oDGUIDrawer = new DynamicGUIDrawer(new __Usual[] {});
                oDGUIDrawer.Add(new __Usual[] {oTrgValueGE});
                oDGUIDrawer.Draw(new __Usual[] { this, new VO.Point(new __Usual[] { oSrcValueGE.Origin.X, oOperatorGE.Origin.Y + oOperatorGE.Size.Height}) });
                // A fresh value combo starts on its first option.
                if(noreEmptyCB)
                {
                    ((VO.ComboBox)(oTrgValueGE.Control)).CurrentItemNo = 1;
                }
                ((IIndexer)aSelectionRows[(int)nRow - 1])[(int)VALUE_INDEX - 1] = oTrgValueGE;
            }
        }

        return ;
    }

    /// <summary>
    /// Switches between row-based searching (empty argument) and a chosen saved filter, updating
    /// buttons and description to match.
    /// </summary>
    public virtual void _SavedFilterSelected(SearchViewWindowResult oRes)
    {
        if (Empty(oRes))
        {
            // Drops the saved filter so Search rebuilds from the rows.
            oResult = null;
            uint nRow;
            bool lHidden = true;
            for(nRow = 1;nRow <= ALen(aSelectionRows); nRow++)
            {
                if (!Empty(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)SEARCH_ATTRIB_INDEX - 1]))
                {
                    lHidden = false;
                    break;
                }
            }
            // Save and Search come back only if some row has an attribute; on this branch Save is
            // never disabled.
            if (!lHidden)
            {
                oSaveFilterPB.Enable();
                oSearchPB.Enable();
            }
            else
            {
                oSearchPB.Disable();

            }
            oDeleteFilterPB.Disable();
            oSavedFilterDesc.Hide();
            // Puts the saved-filter combo back on its placeholder.
            oSavedFiltersCB.CurrentItemNo = 1;
        }
        else
        {
            // The saved filter takes over: Search uses it as is without reading the rows, Save is
            // off because it is already stored, and its description is shown.
            oResult = oRes;
            oSaveFilterPB.Disable();
            oDeleteFilterPB.Enable();
            oSavedFilterDesc.Show();
            oSavedFilterDesc.TextValue = oResult.WhereConditionDescription;
            oSearchPB.Enable();
        }
        return ;
    }


    #endregion

    #region User Handler

    protected GUIElementRadio oScopeGE;
    protected GUIElementRadio oTopCriteriaSelectionGE;
    protected VO.PushButton oSearchPB;
    protected Torvoza.Galtenix.Classes.Project oProject;
    protected XSharp.__Array aSelectionRows;
    /// <summary>
    /// Field combo entries, built once for the first row and shared by every later row.
    /// </summary>
    protected XSharp.__Array aSearchFieldsCBValues;
    protected VO.ComboBox oSavedFiltersCB;
    protected VO.PushButton oSaveFilterPB;
    protected VO.PushButton oDeleteFilterPB;
    protected Torvoza.Galtenix.Classes.Manager oManager;
    protected VO.FixedText oSavedFilterDesc;
    /// <summary>
    /// True when the dialog sits in a pane of another window; then the field column is read-only
    /// text and Search and Cancel end the owner's owner.
    /// </summary>
    protected bool lUsedAsDynSearchSubWin;
    protected Torvoza.Galtenix.Classes.SearchViewWindowResult oResult;
    /// <summary>
    /// Filled by BuildSearchFields with search and separator attributes.
    /// </summary>
    protected XSharp.__Array aSearchFields;
    

    /// <summary>
    /// Draws one more selection row under the others and registers its elements in aSelectionRows.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void AddNewSelectionRow(params __Usual[] a)
    {
        DrawerProperties oDrawerProps = new DrawerProperties();
        DynamicGUIDrawer oSelectionRow;
        GUIElementComboBox oOperatorGE;
        GUIElementText oValueGE;
        GUIElement oSearchFieldGE;
        GUIElementButton oRemoveButton;
        GUIElementButton oAddButton;
        uint nRowNr;
        int nYPos;
        int nSSearchFieldGEW;
        int nOperatorGEW;
        int nValueGEW;
        uint nAttrib;
        AbstractSearchAttribute oSearchAttribute;

        // Number of rows before adding; 0 means this is the first row.
        nRowNr = ALen(aSelectionRows);
        if (nRowNr == 0)
        {
            // The first row's Y is the canvas height less 60.
            nYPos = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 40 - 20);
            // Row width is the canvas width less margins, four gaps between the five elements and
            // the two 20-wide buttons. Example: width 580 and spacing 5 give 500, split into 185,
            // 115 and 200 for field, operator and value.
            int nRowWidth = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Width") - 20 - (4 * oDrawerProps.HorizontalSpacingBetweenElements) - 40);
            nSSearchFieldGEW = (int)((__Float)nRowWidth * new __Float(0.37, 0, 2));
            nOperatorGEW = (int)((__Float)nRowWidth * new __Float(0.23, 0, 2));
            nValueGEW = (int)((__Float)nRowWidth * new __Float(0.4, 0, 2));
            // The field list opens with a placeholder whose value is NIL, so choosing it clears
            // the row through LoadSearchAttribute.
            this.aSearchFieldsCBValues = new XSharp.__Array(new XSharp.__Usual[] { new XSharp.__Array(new XSharp.__Usual[] { Language.GetLang("LANG_CHOOSE_SEARCH_FIELD"), __Usual._NIL }) });
            for (nAttrib = 1; nAttrib <= ALen(this.aSearchFields); nAttrib++)
            {
                if (IsInstanceOfUsual(this.aSearchFields[(int)nAttrib - 1], typeof(Torvoza.Galtenix.Classes.AbstractSearchAttribute).Name))
                {
                    oSearchAttribute = ((Torvoza.Galtenix.Classes.AbstractSearchAttribute)__Usual.ToObject(this.aSearchFields[(int)nAttrib - 1]));
                    AAdd(aSearchFieldsCBValues, new __Array(new __Usual[] {oSearchAttribute.Name, oSearchAttribute}));
                }
                else if (IsInstanceOfUsual(this.aSearchFields[(int)nAttrib - 1], typeof(Torvoza.Galtenix.Classes.SearchSeparatorAttribute).Name))
                {
                    // Separators show as a dashed line with a NIL value, so picking one also
                    // clears the row; entries of any other type are left out.
                    AAdd(aSearchFieldsCBValues, new __Array(new __Usual[] {"-----------------------------------------------------------------", __Usual._NIL}));
                }
            }
        }
        else
        {
            // Later rows reuse the last row's widths and a Y 2 less than its field element's
            // origin.
            oSearchFieldGE = ((GUIElement)__Usual.ToObject(((IIndexer)this.aSelectionRows[(int)nRowNr - 1])[(int)this.FIELD_INDEX - 1]));
            nYPos = oSearchFieldGE.Origin.Y - 2;
            nSSearchFieldGEW = oSearchFieldGE.Size.Width;
            nOperatorGEW = ((int)(IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(((IIndexer)this.aSelectionRows[(int)nRowNr - 1])[(int)this.OPERATOR_INDEX - 1]), "Size")), "Width")));
            nValueGEW = ((int)(IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(((IIndexer)this.aSelectionRows[(int)nRowNr - 1])[(int)this.VALUE_INDEX - 1]), "Size")), "Width")));

        }
        if (this.lUsedAsDynSearchSubWin)
        {
            // In sub-window mode the field is read-only text, filled by LoadSearchAttribute when
            // called with lForceAdd.
            oSearchFieldGE = new GUIElementText(new __Usual[] { new VO.Dimension(new __Usual[] {nSSearchFieldGEW, 20}) });
            oSearchFieldGE.SetAlwaysReadOnly(true);
        }
        else
        {
            oSearchFieldGE = new GUIElementComboBox(new __Usual[] { this.aSearchFieldsCBValues, 4, new VO.Dimension(new __Usual[] {nSSearchFieldGEW, 20}), "", false});
        }
        oSearchFieldGE.DefaultVal = Language.GetLang("LANG_CHOOSE_SEARCH_FIELD");
        // Operator and value start empty and read-only until a field is chosen.
        oOperatorGE = new GUIElementComboBox(new __Usual[] { new __Array(new __Usual[] {}), 4, new VO.Dimension(new __Usual[] {nOperatorGEW, 20}), "", false});
        oOperatorGE.SetReadOnly(true);
        oValueGE = new GUIElementText(new __Usual[] { new VO.Dimension(new __Usual[] {nValueGEW, 20})});
        oValueGE.SetReadOnly(true);
        // The remove button gets no handler name and is matched by row in ButtonClick; the add
        // button is given AddNewSelectionRow.
        oRemoveButton = new GUIElementButton(new __Usual[] { "", 3, "-", "", new VO.Dimension(new __Usual[] {20, 20})});
        oAddButton = new GUIElementButton(new __Usual[] { "AddNewSelectionRow", 3, "+", "", new VO.Dimension(new __Usual[] {20, 20})});
        // Read-only until the row has a field, so empty rows cannot be stacked.
        oAddButton.SetReadOnly(true);
        oSelectionRow = new DynamicGUIDrawer(new __Usual[] { oDrawerProps});
        oSelectionRow.Add(new __Usual[] { new __Array(new __Usual[] {oSearchFieldGE, oOperatorGE, oValueGE, oRemoveButton, oAddButton})});
        oSelectionRow.Draw(new __Usual[] { this, new VO.Point(new __Usual[] { 10, nYPos})});
        // Row array: an empty attribute slot followed by the five drawn elements in drawing order,
        // matching indexes 1 to 6.
        AAdd(aSelectionRows, Library_XSharp.Functions.ArrayMerge(new __Array(new __Usual[] {__Usual._NIL}), ((__Array)__Usual.ToObject(oSelectionRow.GUIElements[0]))));
        bool lChanged = false;
        // When the second row is added while OR is selected, OR is set again after the button
        // update, so adding a row keeps the chosen scope.
        if (nRowNr == 1 && oScopeGE.Value == " OR ")
        {
            lChanged = true;
        }
        this._EnableDisableLastButtons();
        if (lChanged)
        {
            oScopeGE.Value = " OR ";
        }
        return ;

    }

    /// <summary>
    /// Default for subclasses that do not override: logs a message and leaves an empty field list,
    /// so the field combo holds only the placeholder.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void BuildSearchFields(params __Usual[] a)
    {
        Library_XSharp.Functions.DebugOutput(new __Usual[] { "ERROR: must be overwritten"});
        this.aSearchFields = new XSharp.__Array(new XSharp.__Usual[] {});
        return ;
    }

    /// <summary>
    /// Base handling first; then a click on any row's remove button removes that row, and other
    /// buttons are left to their own handlers.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oControlEvent" })]
    public override __Usual ButtonClick(params __Usual[] a)
    {
        __Usual oControlEvent = (a != null && a.Length >= 1 ? a[0] : XSharp.__Usual._NIL);
        base.ButtonClick(new __Usual[] { oControlEvent});
        uint nRow;
        nRow = this._GetRowIndexFromControl(((VO.Control)__Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control"))), this.REMOVE_INDEX);
        if (nRow > 0)
        {
            this.RemoveSelectionRow(nRow);
        }
        return XSharp.__Usual._NIL;

    }

    /// <summary>
    /// Ends with 0; in sub-window mode the window owning this window's owner is ended instead.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void Cancel(params __Usual[] a)
    {
        if(this.lUsedAsDynSearchSubWin)
        {
            __InternalSend(IVarGet(__Usual.ToObject(this.Owner), "Owner"), "EndDialog", new __Usual[] {0});
        }
        else
        {
            this.EndDialog(new __Usual[] { 0});
        }
        return ;

    }

    /// <summary>
    /// Deletes the saved filter currently selected in the combo.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void DeleteFilter(params __Usual[] a)
    {
        SearchViewWindowResult oResult;
        oResult = ((SearchViewWindowResult)__Usual.ToObject(this.oSavedFiltersCB.Value));
        // The placeholder's value is NIL, so nothing happens when no saved filter is selected.
        if (Empty(oResult))
        {
            return ;
        }
        // Marks the filter deleted and stores that; the combo item, the manager's cache and the
        // selection state change only when Save succeeds.
        oResult.Delete();
        if (oResult.Save())
        {
            this.oSavedFiltersCB.DeleteItem(this.oSavedFiltersCB.CurrentItemNo);
            this.oManager.ResetSavedSearches();
            this._SavedFilterSelected(null);
        }
        return ;

    }

    /// <summary>
    /// Sends a selection to one handler, checked in order: the saved-filter combo, a row's field
    /// column, then a row's operator column.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oCE" })]
    public override __Usual ListBoxSelect(params __Usual[] a)
    {
        __Usual oCE = (a != null && a.Length >= 1 ? a[0] : XSharp.__Usual._NIL);
        base.ListBoxSelect(new __Usual[] { oCE});
        uint nRow;
        if (Empty(oCE) || Empty(IVarGet(__Usual.ToObject(oCE), "Control")))
        {
            return XSharp.__Usual._NIL;
        }
        // Picking the placeholder passes an empty value, which returns the dialog to row-based
        // searching.
        if (IVarGet(__Usual.ToObject(oCE), "Control") == this.oSavedFiltersCB)
        {
            this._SavedFilterSelected(((SearchViewWindowResult)__Usual.ToObject(IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(oCE), "Control")), "Value"))));
            return XSharp.__Usual._NIL;
        }
        nRow = this._GetRowIndexFromControl(((VO.Control)__Usual.ToObject(IVarGet(__Usual.ToObject(oCE), "Control"))), this.FIELD_INDEX);
        if (nRow > 0)
        {
            this.LoadSearchAttribute(((AbstractSearchAttribute)__Usual.ToObject(IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(oCE), "Control")), "Value"))), nRow, false);
            return XSharp.__Usual._NIL;
        }
        nRow = this._GetRowIndexFromControl(((VO.Control)__Usual.ToObject(IVarGet(__Usual.ToObject(oCE), "Control"))), this.OPERATOR_INDEX);
        if (nRow > 0)
        {
            this._OperatorValueSelected(nRow);
        }
        return XSharp.__Usual._NIL;

    }

    /// <summary>
    /// Rebuilds the saved-filter combo from the manager: a placeholder with NIL value, then one
    /// entry per saved search in manager order, with the placeholder selected.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void LoadSavedFilters(params __Usual[] a)
    {
        XSharp.__Array aSavedFilterCBValues;
        XSharp.__Array aResults;
        SearchViewWindowResult oResult;
        uint nRow;
        aSavedFilterCBValues = new XSharp.__Array(new XSharp.__Usual[] { new XSharp.__Array(new XSharp.__Usual[] {Language.GetLang("LANG_SAVED_FILTER"), __Usual._NIL})});
        aResults = this.oManager.SavedSearches;
        for (nRow = 1; nRow <= ALen(aResults); nRow++)
        {
            oResult = ((SearchViewWindowResult)__Usual.ToObject(aResults[(int)nRow - 1]));
            AAdd(aSavedFilterCBValues, new __Array(new __Usual[] {oResult.Name, oResult}));
        }
        this.oSavedFiltersCB.FillUsing(new __Usual[] { aSavedFilterCBValues});
        this.oSavedFiltersCB.CurrentItemNo = 1;
        return ;

    }

    /// <summary>
    /// Applies a chosen attribute to a row: stores it, fills the operators and makes the value
    /// element match the attribute's value type.
    /// </summary>
    public virtual void LoadSearchAttribute(AbstractSearchAttribute oSearchAttribute, uint nRow, bool lForceAdd)
    {
        ValueFieldType nValueFieldType;
        GUIElementComboBox oOperatorGE;
        GUIElement oSrcValueGE;
        GUIElement oTrgValueGE = null;
        GUIElement oSearchFieldGE;
        VO.ComboBox oTrgValueCB = default(VO.ComboBox);
        VO.ComboBox oOperatorCB;
        DynamicGUIDrawer oDGUIDrawer;
        VO.Dimension psValD = default(VO.Dimension);
        Torvoza.Galtenix.Classes.DynamicFieldSearchAttribute oDynSearch;
        bool lIsSearchFieldComboBox = false;

        // nRow is unsigned, so only 0, the no-match value of _GetRowIndexFromControl, reaches this
        // guard.
        if (nRow <= 0)
        {
            Library_XSharp.Functions.DebugOutput(new __Usual[] {"ERROR: Unable to load row: ", nRow});
            return ;
        }
        oSearchFieldGE = ((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)FIELD_INDEX - 1]));
        oOperatorGE = ((GUIElementComboBox)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)OPERATOR_INDEX - 1]));
        oSrcValueGE = ((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)VALUE_INDEX - 1]));
        if (IsInstanceOfUsual(oSearchFieldGE, typeof(GUIElementComboBox).Name))
        {
            lIsSearchFieldComboBox = true;
            oTrgValueCB = ((VO.ComboBox)(oSearchFieldGE.Control));
        }
        // An empty value (placeholder or separator entry) or a separator attribute clears the row
        // instead.
        if (!Empty(oSearchAttribute) && !IsInstanceOf(oSearchAttribute, typeof(Torvoza.Galtenix.Classes.SearchSeparatorAttribute).Name))
        {
            ((IIndexer)aSelectionRows[(int)nRow - 1])[(int)SEARCH_ATTRIB_INDEX - 1] = oSearchAttribute;
            // Choosing a field drops any selected saved filter, so Search rebuilds from the rows.
            _SavedFilterSelected(null);
            oOperatorGE.SetReadOnly(false);
            oSrcValueGE.SetReadOnly(false);
            // A dynamic-field attribute without a field cache is first resolved by
            // GetSearchAttribute with this window; an empty answer clears the row.
            if (IsInstanceOfUsual(oSearchAttribute, typeof(Torvoza.Galtenix.Classes.DynamicFieldSearchAttribute).Name))
            {
                oDynSearch = ((Torvoza.Galtenix.Classes.DynamicFieldSearchAttribute)oSearchAttribute);
                if (Empty(oDynSearch.FieldCache))
                {
                    oDynSearch = oDynSearch.GetSearchAttribute(this);
                    if (Empty(oDynSearch))
                    {
                        this._ClearSearchRow(nRow);
                        return ;

                    }
                    if (lIsSearchFieldComboBox)
                    {
                        // In combo mode the resolved attribute is added as a new item and
                        // selected, and the row keeps the resolved attribute rather than the
                        // original.
                        oTrgValueCB.CurrentItemNo = oTrgValueCB.AddItem(new __Usual[] {oDynSearch.Name, 0, oDynSearch});
                    }
                    oSearchAttribute = oDynSearch;
                    ((IIndexer)aSelectionRows[(int)nRow - 1])[(int)SEARCH_ATTRIB_INDEX - 1] = oSearchAttribute;
                }
                else
                {
                    // With a cached attribute, lForceAdd and a text field column, the name is
                    // written into the read-only text.
                    if (lForceAdd && !lIsSearchFieldComboBox)
                    {
                        oSearchFieldGE.Control.TextValue = oDynSearch.Name;
                    }
                }
            }
            // Operator GE
            oOperatorCB = ((VO.ComboBox)(oOperatorGE.Control));
            // Operator list is replaced and its first option selected.
            oOperatorCB.FillUsing(new __Usual[] { oSearchAttribute.OperatorOptions});
            oOperatorCB.CurrentItemNo = 1;
            nValueFieldType = oSearchAttribute.ValueFieldType;

            // if the data type of the currently displayed value GE does not equal the expected control type, replace it with a new one
            if ((nValueFieldType == ValueFieldType.Text && !IsInstanceOfUsual(oSrcValueGE, typeof(GUIElementText).Name)) || ((nValueFieldType == ValueFieldType.Combobox || nValueFieldType == ValueFieldType.EditableCombobox) && !IsInstanceOfUsual(oSrcValueGE, typeof(GUIElementComboBox).Name)) || ((nValueFieldType == ValueFieldType.Integer || nValueFieldType == ValueFieldType.Numeric) && !IsInstanceOfUsual(oSrcValueGE, typeof(GUIElementNumeric).Name)) || nValueFieldType == ValueFieldType.DateTime && !IsInstanceOfUsual(oSrcValueGE, typeof(GUIElementDateTimePicker).Name))
            {
                // The replacement keeps the old element's size; for example, choosing an Integer
                // field on a row that showed text swaps in a numeric element.
                psValD = new VO.Dimension(new __Usual[] { oSrcValueGE.Size.Width, oSrcValueGE.Size.Height});
                oSrcValueGE.Hide();
                if (nValueFieldType == ValueFieldType.Combobox)
                {
                    // Style 4 is used for a fixed list and 6 for the editable combo below.
                    oTrgValueGE = new GUIElementComboBox(new __Usual[] { oSearchAttribute.ValueOptions, 4, psValD, "", false});
                }
                else if (nValueFieldType == ValueFieldType.EditableCombobox)
                {
                    oTrgValueGE = new GUIElementComboBox(new __Usual[] { oSearchAttribute.ValueOptions, 6, psValD, "", false});
                }
                else if (nValueFieldType == ValueFieldType.Integer)
                {
                    // Integer takes 9 digits with no decimals, Numeric 9 digits with 2.
                    oTrgValueGE = new GUIElementNumeric(new __Usual[] { 9, 0, __Usual._NIL, psValD});
                }
                else if (nValueFieldType == ValueFieldType.Numeric)
                {
                    oTrgValueGE = new GUIElementNumeric(new __Usual[] { 9, 2, __Usual._NIL, psValD});
                }
                else if (nValueFieldType == ValueFieldType.DateTime)
                {
                    oTrgValueGE = new GUIElementDateTimePicker(new __Usual[] { __Usual._NIL, __Usual._NIL, __Usual._NIL, psValD});
                    oTrgValueGE.DefaultVal = Today();
                }
                else if (nValueFieldType == ValueFieldType.Text)
                {
                    oTrgValueGE = new GUIElementText(new __Usual[] { psValD});
                }
                oDGUIDrawer = new DynamicGUIDrawer(new __Usual[] {});
                oDGUIDrawer.Add(new __Usual[] {oTrgValueGE});
                oDGUIDrawer.Draw(new __Usual[] {this, new VO.Point(new __Usual[] {oSrcValueGE.Origin.X, oOperatorGE.Origin.Y + oOperatorGE.Size.Height})});
                // A new combo starts on its first option.
                if (IsInstanceOfUsual(oTrgValueGE, typeof(GUIElementComboBox).Name))
                {
                    oOperatorCB = ((VO.ComboBox)(oTrgValueGE.Control));
                    oOperatorCB.CurrentItemNo = 1;
                }
                ((IIndexer)aSelectionRows[(int)nRow - 1])[(int)VALUE_INDEX - 1] = oTrgValueGE;
            }
            else if (nValueFieldType == ValueFieldType.Combobox || nValueFieldType == ValueFieldType.EditableCombobox)
            {
                // The element already has the right type: combos are refilled with the new
                // attribute's options, and numeric elements get a new field spec, since Integer
                // and Numeric share one element type. Example: Integer to Numeric reuses the
                // element and switches to 2 decimals; Text and DateTime are kept unchanged.
                oOperatorCB = ((VO.ComboBox)(oSrcValueGE.Control));
                oOperatorCB.FillUsing(new __Usual[] { oSearchAttribute.ValueOptions});
                oOperatorCB.CurrentItemNo = 1;
            }
            else if (nValueFieldType == ValueFieldType.Numeric)
            {
                oSrcValueGE.Control.FieldSpec = new VO.FieldSpec(new __Usual[] { new VO.HyperLabel(new __Usual[] { new __Symbol("FieldSpec"), "", "", ""}), "N", 9, 2});
            }
            else if (nValueFieldType == ValueFieldType.Integer)
            {
                oSrcValueGE.Control.FieldSpec = new VO.FieldSpec(new __Usual[] { new VO.HyperLabel(new __Usual[] { new __Symbol("FieldSpec"), "", "", ""}), "N", 9, 0});
            }
            // The row is now usable, so the add button and Search are enabled.
            __InternalSend(((IIndexer)aSelectionRows[(int)nRow - 1])[(int)ADD_INDEX - 1], "SetReadOnly", new __Usual[] { false });
            oSearchPB.Enable();
        }
        else
        {
            this._ClearSearchRow(nRow);
        }
        return ;

    }

    /// <summary>
    /// Removes one row: hides its elements, shifts every later row by 23 in Y, then drops its array
    /// entry; the elements are hidden, not destroyed. Example: removing row 2 of 3 moves row 3's
    /// elements, shrinks the list to 2 and gives the new last row its "+".
    /// </summary>
    public virtual unsafe void RemoveSelectionRow(uint nRowIndex)
    {
        uint n;
        uint nOffsetY;
        uint nLastRow;
        nOffsetY = 23;
        nLastRow = ALen(aSelectionRows);
        // hide selected row
        for (n = FIELD_INDEX; n <= ALen((__Array)__Usual.ToObject(aSelectionRows[(int)nRowIndex - 1])); n++)
        {
            ((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)nRowIndex - 1])[(int)n - 1])).Hide();
        }
        // move rows to top
        VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
        // Window updates are locked while elements move so it is not repainted part way, and
        // unlocked right after.
        for (n = nRowIndex + 1; n <= nLastRow; n++)
        {
            for (uint v = FIELD_INDEX; v <= ALen((__Array)__Usual.ToObject(aSelectionRows[(int)n - 1])); v++)
            {
                ((GUIElement)__Usual.ToObject(((IIndexer)aSelectionRows[(int)n - 1])[(int)v - 1])).MoveY((int)nOffsetY);
            }
        }
        VOWin32APILibrary.Functions.LockWindowUpdate((void*)IntPtr.Zero);
        ADel(aSelectionRows, nRowIndex);
        ASize(aSelectionRows, nLastRow - 1);
        _EnableDisableLastButtons();
        return ;

    }

    /// <summary>
    /// Asks for a name until a non-blank one is entered or the prompt is left without result 1,
    /// then saves the rows as a new filter.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void SaveFilter(params __Usual[] a)
    {
        DynamicGUIDialog oQuestDlg;
        string cDescription = "";
        while (true)
        {
            oQuestDlg = new DynamicGUIDialog(new __Usual[] { this, 1, Language.GetLang("LANG_DESCRIPTION"), new __Array(new __Usual[] { Language.GetLang("LANG_NAME")}), new __Array(new __Usual[] { "C"}), new __Array(new __Usual[] { ""}), __Usual._NIL, new __Array(new __Usual[] { 200}), new __Array(new __Usual[] { 200})});
            oQuestDlg.Show();
            if (!__Usual.__InexactEquals(oQuestDlg.Result, 1))
            {
                return ;
            }
            cDescription = AllTrim(AsString(oQuestDlg.Values[0]));
            if (!Empty(cDescription))
            {
                break;
            }
            // A blank name shows an error and the loop asks again.
            new VO.ErrorBox(new __Usual[] { __Usual._NIL, Language.GetLang("LANG_YOU_MUST_ENTER_NAME")}).Show();
        }

        SearchViewWindowResult oSearchViewWindowResult;
        // Built from the rows, since Save is disabled while a saved filter is selected.
        oSearchViewWindowResult = this._BuildQueryParts();
        oSearchViewWindowResult.Name = cDescription;
        if (oSearchViewWindowResult.Save())
        {
            // On success the new filter is added, selected, and the manager cache reset so the
            // next LoadSavedFilters reads it.
            this.oSavedFiltersCB.CurrentItemNo = this.oSavedFiltersCB.AddItem(new __Usual[] {cDescription, 0, oSearchViewWindowResult});
            this.oManager.ResetSavedSearches();
        }
        return ;

    }

    /// <summary>
    /// Ends the dialog with 1, after building the result from the rows unless a saved filter
    /// already supplied it.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void Search(params __Usual[] a)
    {
        if (Empty(this.oResult))
        {
            this.oResult = this._BuildQueryParts();

        }
        // In sub-window mode the window owning this window's owner is ended instead.
        if(this.lUsedAsDynSearchSubWin)
        {
            __InternalSend(IVarGet(__Usual.ToObject(this.Owner), "Owner"), "EndDialog", new __Usual[] {1});
        }
        else
        {
            this.EndDialog(new __Usual[] { 1});
        }
        return ;

    }
    #endregion

    #region Dialog

    /// <summary>
    /// Reloads the saved filters each time the window is shown, so oManager must be set before
    /// Show.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "kShowState" })]
    public override __Usual Show(params __Usual[] a)
    {
        __Usual kShowState = (a != null && a.Length >= 1 ? a[0] : XSharp.__Usual._NIL);
        this.LoadSavedFilters();
        return base.Show(new __Usual[] { kShowState});


    }
    #endregion
}
