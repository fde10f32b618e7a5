/*
 * Base for a dialog that edits one record or several records at once. Subclasses build rows
 * through the _Add… helpers, which lay out label, optional checkbox and control with the drawer
 * and record each binding in aGUIElementBindings. LoadMultiple stores the items, unticks the
 * checkboxes and can pre-fill values shared by all items through _FillCommonData. With checkboxes,
 * Save copies each ticked control's value into every item and then saves each item.
 * _PostDrawControls has to run after drawing: it ties checkboxes to their row's controls and
 * builds the collection that ButtonClick and LoadMultiple read.
 */
using Library_XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using XSharp.Internal;
using RT = XSharp.RT.Functions;

/// <summary>
/// Abstract: a subclass overrides _DrawControls to build its rows with the _Add… helpers.
/// </summary>
public abstract class MultipleDBItemDetailDialog : DBItemDetailWindow
{

    /// <summary>
    /// Items under bulk edit, replaced by LoadMultiple and walked by Save; the three-argument
    /// constructor starts it empty.
    /// </summary>
    protected __Array aItems;

    /// <summary>
    /// Leaves aItems and aGUIElementBindings null; only the three-argument constructor creates
    /// them.
    /// </summary>
    protected MultipleDBItemDetailDialog()
    {
    }

    /// <summary>
    /// MultipleDBItemDetailDialog(oOwner, oProject, lModal): a bulk edit of the items LoadMultiple is given;
    /// the subclass draws its controls (_DrawControls).
    /// </summary>
    protected MultipleDBItemDetailDialog(object oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lModal = false) : base(oOwner, oProject, lModal)
    {
        aItems = new __Array();
        aGUIElementBindings = new __Array();
    }
    /// <summary>
    /// Property bindings hold four entries and method bindings five ({oCheckBox, oGE,
    /// sControlProperty, cItemMethodBase, uParam}); _FillCommonData and Save tell them apart by a
    /// length of 5. Read-only rows store null as the checkbox, so Save never writes them.
    /// </summary>
    protected __Array aGUIElementBindings;                     // {oCheckBox, oGE, sControlProperty, sItemProperty}
    /// <summary>
    /// Load sets this false and LoadMultiple sets it true when lUseLoadForDraw is on; it decides
    /// whether rows get a checkbox and whether Save writes to all items or calls base.Save.
    /// </summary>
    protected bool lWithCheckBoxes = false;                   // ShowCheckBoxes
    protected bool lAddOkCancelButtons = false;
    protected GUIElementCollection oGUIElementCollection;
    /// <summary>
    /// When true, controls are drawn inside Load and LoadMultiple through _DrawControlsOnLoad
    /// instead of beforehand.
    /// </summary>
    protected bool lUseLoadForDraw = false;
    /// <summary>
    /// When true, QueryClose returns true without asking the base class.
    /// </summary>
    protected bool lIgnoreQueryClose = false;
    protected bool lFillCommonData = false;                   // Fill Common Data
    /// <summary>
    /// Puts the checkbox first in each row; _PostDrawControls then looks for it at index 0 instead
    /// of 1.
    /// </summary>
    protected bool lCheckBoxBeforeLabel = false;


    /// <summary>
    /// Returns the array LoadMultiple stored, not a copy.
    /// </summary>
    public virtual __Array Items
    {
        get
        {
            return aItems;
        }
    }

    /// <summary>
    /// Passes 0 as the label alignment.
    /// </summary>
    public virtual void _AddControl(DynamicGUIDrawer oDrawer, string cLabel, GUIElement oGE, __Symbol sControlProperty, __Symbol sItemProperty)
    {
        _AddControl(oDrawer, cLabel, oGE, sControlProperty, sItemProperty, 0);
    }

    /// <summary>
    /// With checkboxes the row is label, checkbox, control (or checkbox first), and the container
    /// bind happens only if a container exists. Without checkboxes the control is bound at once, so
    /// oContainer must already be set.
    /// </summary>
    public virtual void _AddControl(DynamicGUIDrawer oDrawer, string cLabel, GUIElement oGE, __Symbol sControlProperty, __Symbol sItemProperty, __Usual oLabelOwnerAlignment)
    {
        GUIElement oControlLabel = new GUIElementFixedText(cLabel);
        oControlLabel.OwnerAlignment = oLabelOwnerAlignment;
        if (lWithCheckBoxes)
        {
            var oCheckBox = new GUIElementLogical();
            oCheckBox.OwnerAlignment = oLabelOwnerAlignment;
            if (lCheckBoxBeforeLabel)
            {
                oDrawer.Add(new __Array(new object[] { oCheckBox, oControlLabel, oGE }));
            }
            else
            {
                oDrawer.Add(new __Array(new object[] { oControlLabel, oCheckBox, oGE }));
            }
            // This entry is what Save and _FillCommonData walk later; a control without it is
            // never copied into the items.
            RT.AAdd(aGUIElementBindings, new __Array(new object[] { oCheckBox, oGE, sControlProperty, sItemProperty }));
            if (!RT.Empty(oContainer))
            {
                oContainer.bind(oGE, sControlProperty, sItemProperty);
            }
        }
        else
        {
            oDrawer.Add(new __Array(new object[] { oControlLabel, oGE }));
            oContainer.bind(oGE, sControlProperty, sItemProperty);
        }
    }

    /// <summary>
    /// Like _AddControl, but the label goes to the drawer as the row caption unless the checkbox
    /// comes first, and no alignment is applied. Returns the new checkbox, or null when checkboxes
    /// are off.
    /// </summary>
    public virtual GUIElementLogical _AddControl2(DynamicGUIDrawer oDrawer, string cLabel, GUIElement oGE, __Symbol sControlProperty, __Symbol sItemProperty)
    {
        if (lWithCheckBoxes)
        {
            var oCheckBox = new GUIElementLogical();

            if (lCheckBoxBeforeLabel)
            {
                oDrawer.Add(new __Array(new object[] { oCheckBox, new GUIElementFixedText(cLabel), oGE }));
            }
            else
            {
                oDrawer.Add(cLabel, new __Array(new object[] { oCheckBox, oGE }));
            }
            RT.AAdd(aGUIElementBindings, new __Array(new object[] { oCheckBox, oGE, sControlProperty, sItemProperty }));
            if (!RT.Empty(oContainer))
            {
                oContainer.bind(oGE, sControlProperty, sItemProperty);
            }
            return oCheckBox;
        }
        else
        {
            // Without checkboxes the value returned by bind is what the drawer receives, so
            // oContainer must be set.
            oDrawer.Add(cLabel, oContainer.bind(oGE, sControlProperty, sItemProperty));
        }
        return null;
    }

    /// <summary>
    /// Passes 0 as the label alignment.
    /// </summary>
    public virtual void _AddControlBindMethod(DynamicGUIDrawer oDrawer, string cLabel, GUIElement oGE, __Symbol sControlProperty, string cItemMethodBase, __Usual uParam)
    {
        _AddControlBindMethod(oDrawer, cLabel, oGE, sControlProperty, cItemMethodBase, uParam, 0);
    }

    /// <summary>
    /// Method-bound row: the item value is read and written by sending "get" or "set" joined to
    /// cItemMethodBase, with uParam as the first argument. This stores a five-entry binding.
    /// </summary>
    public virtual void _AddControlBindMethod(DynamicGUIDrawer oDrawer, string cLabel, GUIElement oGE, __Symbol sControlProperty, string cItemMethodBase, __Usual uParam, __Usual oLabelOwnerAlignment)
    {
        // Add (CheckBox), Label, Control
        GUIElement oControlLabel = new GUIElementFixedText(cLabel);
        oControlLabel.OwnerAlignment = oLabelOwnerAlignment;
        if (lWithCheckBoxes)
        {
            var oCheckBox = new GUIElementLogical();
            oCheckBox.OwnerAlignment = oLabelOwnerAlignment;

            if (lCheckBoxBeforeLabel)
            {
                oDrawer.Add(new __Array(new object[] { oCheckBox, oControlLabel, oGE }));
            }
            else
            {
                oDrawer.Add(new __Array(new object[] { oControlLabel, oCheckBox, oGE }));
            }
            RT.AAdd(aGUIElementBindings, new __Array(new __Usual[] { oCheckBox, oGE, sControlProperty, cItemMethodBase, uParam }));
            if (!RT.Empty(oContainer))
            {
                oContainer.bindMethod(oGE, sControlProperty, cItemMethodBase, uParam);
            }
        }
        else
        {
            oDrawer.Add(new __Array(new object[] { oControlLabel, oGE }));
            oContainer.bindMethod(oGE, sControlProperty, cItemMethodBase, uParam);
        }
    }

    /// <summary>
    /// Read-only method row: an empty 13x20 fixed text takes the checkbox slot. The binding gets a
    /// null checkbox, so Save skips it, but _FillCommonData can still show a shared value in it.
    /// </summary>
    public virtual void _AddReadOnlyControlBindMethod(DynamicGUIDrawer oDrawer, string cLabel, GUIElement oGE, __Symbol sControlProperty, string cItemMethodBase, __Usual uParam, __Usual oLabelOwnerAlignment)
    {
        // Add (CheckBox), Label, Control
        GUIElement oControlLabel = new GUIElementFixedText(cLabel);
        oControlLabel.OwnerAlignment = oLabelOwnerAlignment;
        if (lWithCheckBoxes)
        {
            var oCheckBox = new GUIElementFixedText("", new VO.Dimension(13, 20));
            oCheckBox.OwnerAlignment = oLabelOwnerAlignment;

            if (lCheckBoxBeforeLabel)
            {
                oDrawer.Add(new __Array(new object[] { oCheckBox, oControlLabel, oGE }));
            }
            else
            {
                oDrawer.Add(new __Array(new object[] { oControlLabel, oCheckBox, oGE }));
            }
            oGE.SetReadOnly(true);
            // A null first entry keeps this row out of the checkbox reset in _FillCommonData and
            // out of Save.
            RT.AAdd(aGUIElementBindings, new __Array(new object[] { null, oGE, sControlProperty, cItemMethodBase, uParam }));
            if (!RT.Empty(oContainer))
            {
                oContainer.bindMethodReadOnly(oGE, sControlProperty, cItemMethodBase, uParam);
            }
        }
        else
        {
            oDrawer.Add(new __Array(new __Usual[] { oControlLabel, oContainer.bindMethodReadOnly(oGE, sControlProperty, cItemMethodBase, uParam) }));
        }
    }


    /// <summary>
    /// Puts several controls on one row under a single shared checkbox. Each control gets its own
    /// binding entry pointing at that checkbox, so ticking it writes all of them. The three arrays
    /// are parallel and are walked by the length of aGUIElements.
    /// </summary>
    public virtual void _AddControlsFromArray(DynamicGUIDrawer oDrawer, string cLabel, __Array aGUIElements, __Array aControlProperties, __Array aItemProperties)
    {
        GUIElementLogical oCheckBox = null;
        if (lWithCheckBoxes)
        {
            oCheckBox = new GUIElementLogical();
        }

        // Arrays here are 1-based in the loop and read with i-1.
        for (uint i = 1; i <= RT.ALen(aGUIElements); i++)
        {
            if (lWithCheckBoxes)
            {
                RT.AAdd(aGUIElementBindings, new __Array(new __Usual[] { oCheckBox, aGUIElements[(int)i - 1], aControlProperties[(int)i - 1], aItemProperties[(int)i - 1] }));
            }
            if (!RT.Empty(oContainer))
            {
                oContainer.bind(aGUIElements[(int)i - 1], aControlProperties[(int)i - 1], aItemProperties[(int)i - 1]);
            }
            else if (!lWithCheckBoxes)
            {
                // With no checkboxes and no container, nothing gets bound; only this debug line is
                // written.
                Library_XSharp.Functions.DebugOutput("ERROR: Adding for single edit, but no container set!");
            }

        }

        if (lWithCheckBoxes)
        {
            if (lCheckBoxBeforeLabel)
            {
                // ArrayMerge appends the row's controls after the checkbox and label.
                oDrawer.Add(Library_XSharp.Functions.ArrayMerge(new __Array(new object[] { oCheckBox, new GUIElementFixedText(cLabel) }), aGUIElements));
            }
            else
            {
                oDrawer.Add(cLabel, Library_XSharp.Functions.ArrayMerge(new __Array(new object[] { oCheckBox }), aGUIElements));
            }
        }
        else
        {
            oDrawer.Add(cLabel, aGUIElements);
        }
    }


    /// <summary>
    /// Records a binding under an existing checkbox oL for a control the caller placed itself;
    /// nothing is drawn. Without checkboxes nothing is recorded.
    /// </summary>
    public virtual void _AddOnlyToBindings(GUIElementLogical oL, GUIElement oGE, __Symbol sControlProperty, __Symbol sItemProperty)
    {
        if (lWithCheckBoxes)
        {
            RT.AAdd(aGUIElementBindings, new __Array(new object[] { oL, oGE, sControlProperty, sItemProperty }));
            if (!RT.Empty(oContainer))
            {
                oContainer.bind(oGE, sControlProperty, sItemProperty);
            }
            return;
        }
        Library_XSharp.Functions.DebugOutput("WARNING: Not implemented to be used without checkboxes");
    }

    public virtual void _AddReadOnlyControl(DynamicGUIDrawer oDrawer, string cLabel, GUIElement oGE, __Symbol sControlProperty, __Symbol sItemProperty)
    {
        _AddReadOnlyControl(oDrawer, cLabel, oGE, sControlProperty, sItemProperty, 0);
    }

    /// <summary>
    /// Read-only property row: a 13x20 spacer takes the checkbox slot, and the control is made
    /// read-only. The binding is stored with a null checkbox, so Save never writes it.
    /// </summary>
    public virtual void _AddReadOnlyControl(DynamicGUIDrawer oDrawer, string cLabel, GUIElement oGE, __Symbol sControlProperty, __Symbol sItemProperty, __Usual oLabelOwnerAlignment)
    {
        // Add (CheckBox), Label, Control
        GUIElement oControlLabel = new GUIElementFixedText(cLabel);
        oControlLabel.OwnerAlignment = oLabelOwnerAlignment;

        if (lWithCheckBoxes)
        {
            var oCheckBox = new GUIElementFixedText("", new VO.Dimension(13, 20));
            oCheckBox.OwnerAlignment = oLabelOwnerAlignment;

            if (lCheckBoxBeforeLabel)
            {
                oDrawer.Add(new __Array(new object[] { oCheckBox, oControlLabel, oGE }));
            }
            else
            {
                oDrawer.Add(new __Array(new object[] { oControlLabel, oCheckBox, oGE }));
            }
            oGE.SetReadOnly(true);
            RT.AAdd(aGUIElementBindings, new __Array(new object[] { null, oGE, sControlProperty, sItemProperty }));
            if (!RT.Empty(oContainer))
            {
                oContainer.bindOnlyRead(oGE, sControlProperty, sItemProperty);
            }
        }
        else
        {
            oDrawer.Add(new __Array(new __Usual[] { oControlLabel, oContainer.bindOnlyRead(oGE, sControlProperty, sItemProperty) }));
        }
    }

    /// <summary>
    /// Subclasses override this to add their rows.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void _DrawControls(params __Usual[] aParams)
    {
        // NOOP - implement in child classes
    }

    /// <summary>
    /// Ignores aDrawForItems and calls _DrawControls with no arguments.
    /// </summary>
    public virtual void _DrawControlsOnLoad(__Array aDrawForItems)
    {
        _DrawControls();
    }

    /// <summary>
    /// First unticks every checkbox. An empty list clears the container item, and a single item is
    /// loaded straight into the container. Otherwise each binding's value is read from the first
    /// item and compared against items 2..n. Values that differ are dropped, and the rest are
    /// written into the controls. Example: Name "A","A","B" differs at item 3 and is not written;
    /// Status 1,1,1 survives and is written.
    /// </summary>
    public virtual void _FillCommonData(__Array aItems)
    {

        if (RT.Empty(oContainer))
        {
            // Both the single-item path and the multi-item path set oContainer.Item, so a
            // container is required.
            Library_XSharp.Functions.DebugOutput("ERROR: In order to use fill - you must set a container fist");
            return;
        }


        uint i;
        for (i = 1; i <= RT.ALen(aGUIElementBindings); i++)
        {
            // Only entries whose first slot holds a checkbox are reset; read-only rows hold null
            // there.
            if (RT.IsInstanceOfUsual(((IIndexer)aGUIElementBindings[(int)i - 1])[0], (string)h._guielementlogical))
            {
                GUIElementLogical oL = (GUIElementLogical)__Usual.ToObject(((IIndexer)aGUIElementBindings[(int)i - 1])[0]);
                oL.Control.Value = false;
                oL.EnableDisableChildren();
            }
        }

        if (RT.Empty(aItems))
        {
            oContainer.Item = null;
            return;
        }

        uint cntItems = RT.ALen(aItems);
        if (cntItems == 1)
        {
            // With one item, the container's own bindings show every value.
            oContainer.Item = (DBRecord)__Usual.ToObject(aItems[0]);
            return;
        }


        Library_XSharp.Functions.ShowWaitCursor();
        __Array aCompVals = new __Array(new object[] { });

        DBItem oDBItem = (DBItem)__Usual.ToObject(aItems[0]);

        uint n;
        __Usual oCompVal;
        GUIElement oCompGE;
        __Symbol sProp = default;
        for (i = 1; i <= RT.ALen(aGUIElementBindings); i++)
        {
            // Five-entry binding: sends "get" plus the method base, with the stored parameter. For
            // a base "Price" and parameter 2 this sends getPrice(2).
            if (RT.ALen((__Array)__Usual.ToObject(aGUIElementBindings[(int)i - 1])) == 5)
            {
                oCompVal = RT.Send(oDBItem, RT.String2Symbol((string)("get" + ((IIndexer)aGUIElementBindings[(int)i - 1])[3])), ((IIndexer)aGUIElementBindings[(int)i - 1])[4]);
            }
            else
            {
                sProp = (__Symbol)((IIndexer)aGUIElementBindings[(int)i - 1])[3];
                oCompVal = RT.IVarGet(oDBItem, (string)sProp);
            }

            // Empty values on the first item are not collected, so those fields are never
            // pre-filled even when every item agrees.
            if (!RT.Empty(oCompVal))
            {
                oCompGE = (GUIElement)__Usual.ToObject(((IIndexer)aGUIElementBindings[(int)i - 1])[1]);
                var sPropCtrl = (__Symbol)((IIndexer)aGUIElementBindings[(int)i - 1])[2];
                if (RT.ALen((__Array)__Usual.ToObject(aGUIElementBindings[(int)i - 1])) == 5)
                {
                    RT.AAdd(aCompVals, new __Array(new __Usual[] { oCompVal, oCompGE, sPropCtrl, ((IIndexer)aGUIElementBindings[(int)i - 1])[3], ((IIndexer)aGUIElementBindings[(int)i - 1])[4] }));
                }
                else
                {
                    RT.AAdd(aCompVals, new __Array(new __Usual[] { oCompVal, oCompGE, sPropCtrl, sProp }));
                }

            }

        }

        // cntEqualItems starts at the number of candidates and drops by one per differing field.
        // With 3 candidates and 2 differing it ends at 1, and the write loop runs for the one that
        // survived.
        uint cap = RT.ALen(aCompVals);
        var cntEqualItems = cap;
        for (i = 1; i <= cap; i++)
        {
            oCompVal = ((IIndexer)aCompVals[(int)i - 1])[0];
            var lDifferInValues = false;
            if (RT.ALen((__Array)__Usual.ToObject(aCompVals[(int)i - 1])) == 4)
            {
                sProp = (__Symbol)((IIndexer)aCompVals[(int)i - 1])[3];
                for (n = 2; n <= cntItems; n++)
                {
                    oDBItem = (DBItem)__Usual.ToObject(aItems[(int)n - 1]);
                    __Usual cmpVal = RT.IVarGet(oDBItem, (string)sProp);

                    // Uses __Usual equality; the loop stops at the first item that differs.
                    if (!(oCompVal == cmpVal))
                    {
                        lDifferInValues = true;
                        cntEqualItems--;
                        break;
                    }

                }
            }
            else if (RT.ALen((__Array)__Usual.ToObject(aCompVals[(int)i - 1])) == 5)
            {
                for (n = 2; n <= cntItems; n++)
                {
                    oDBItem = (DBItem)__Usual.ToObject(aItems[(int)n - 1]);
                    __Usual cmpVal = RT.Send(oDBItem, RT.String2Symbol((string)("get" + ((IIndexer)aCompVals[(int)i - 1])[3])), ((IIndexer)aCompVals[(int)i - 1])[4]);
                    if (!(oCompVal == cmpVal))
                    {
                        lDifferInValues = true;
                        cntEqualItems--;
                        break;
                    }

                }
            }

            // NIL in the element slot marks the field as differing; the write loop skips it
            // through RT.Empty.
            if (lDifferInValues)
            {
                ((IIndexer)aCompVals[(int)i - 1])[1] = __Usual._NIL;
            }

        }
        // The container item is cleared before the shared values are written into the controls
        // directly.
        oContainer.Item = null;
        if (cntEqualItems > 0)
        {
            for (i = 1; i <= cap; i++)
            {
                oCompGE = (GUIElement)__Usual.ToObject(((IIndexer)aCompVals[(int)i - 1])[1]);
                if (!RT.Empty(oCompGE))
                {
                    oCompVal = ((IIndexer)aCompVals[(int)i - 1])[0];
                    sProp = (__Symbol)((IIndexer)aCompVals[(int)i - 1])[2];
                    // Writes to the control property named in entry 2, not to any item.
                    RT.IVarPut(oCompGE.Control, (string)sProp, oCompVal);
                }
            }
        }
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// aElems holds the drawn rows. In each row of at least three elements whose checkbox slot (0
    /// if first, else 1) holds a GUIElementLogical, the checkbox adopts the row's later elements as
    /// children. When it comes first that is the label and control; otherwise it is only the
    /// control. Then the rows are wrapped in the collection that ButtonClick and LoadMultiple use.
    /// </summary>
    public virtual void _PostDrawControls(__Array aElems)
    {
        if (lWithCheckBoxes)
        {
            uint j;
            uint cnt = RT.ALen(aElems);

            for (j = 1; j <= cnt; j++)
            {
                if (lCheckBoxBeforeLabel)
                {
                    if (RT.ALen((__Array)__Usual.ToObject(aElems[(int)j - 1])) >= 3 && RT.IsInstanceOfUsual(((IIndexer)aElems[(int)j - 1])[0], (string)h._guielementlogical))
                    {
                        var oCBox = (GUIElementLogical)__Usual.ToObject(((IIndexer)aElems[(int)j - 1])[0]);
                        oCBox.AddChild(__Usual.ToObject(((IIndexer)aElems[(int)j - 1])[1]));
                        oCBox.AddChild(__Usual.ToObject(((IIndexer)aElems[(int)j - 1])[2]));
                    }
                }
                else
                {
                    if (RT.ALen((__Array)__Usual.ToObject(aElems[(int)j - 1])) >= 3 && RT.IsInstanceOfUsual(((IIndexer)aElems[(int)j - 1])[1], (string)h._guielementlogical))
                    {
                        ((GUIElementLogical)__Usual.ToObject(((IIndexer)aElems[(int)j - 1])[1])).AddChild(__Usual.ToObject(((IIndexer)aElems[(int)j - 1])[2]));
                    }
                }
            }
        }
        // ButtonClick and LoadMultiple read this; both depend on this method having run.
        oGUIElementCollection = new GUIElementCollection(aElems);
        if (lAddOkCancelButtons)
        {
            new OKCancelButtonDrawer(this);
        }

    }

    /// <summary>
    /// Calls the base handler first, then finds the element that owns the clicked control. When
    /// that element's Click returns true, it sets lHasChanged, which makes OK call Save.
    /// </summary>
    [ClipperCallingConvention(new string[] { "oControlEvent" })]
    public override __Usual ButtonClick(params __Usual[] aParams)
    {
        var oControlEvent = aParams != null && aParams.Length >= 1 ? aParams[0] : __Usual._NIL;
        base.ButtonClick(new __Usual[] { oControlEvent });
        VO.Control oControl = (VO.Control)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oControlEvent), "Control"));
        if (RT.Empty(oControl))
        {
            return __Usual._NIL;
        }

        var oGE = oGUIElementCollection.GetGUIElementFromControl(oControl);
        if (!RT.Empty(oGE))
        {
            if (oGE.Click(oControl))
            {
                lHasChanged = true;
            }
        }

        return __Usual._NIL;
    }

    /// <summary>
    /// Ends the dialog with 0 and saves nothing.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void Cancel(params __Usual[] aParams)
    {
        this.EndDialog(new __Usual[] { 0 });
    }


    /// <summary>
    /// With lUseLoadForDraw, draws the single-item layout without checkboxes before the base load.
    /// </summary>
    public override bool Load(DBRecord oItem, bool lForceReload)
    {
        if (lUseLoadForDraw)
        {
            lWithCheckBoxes = false;
            _DrawControlsOnLoad(new __Array(new object[] { oItem }));
        }
        return base.Load(oItem, lForceReload);
    }

    /// <summary>
    /// With lUseLoadForDraw, draws the checkbox layout now. Otherwise the controls exist already,
    /// and every row whose index 1 holds a checkbox is unticked and its children disabled. It then
    /// stores the items, optionally pre-fills shared values and sets the caption.
    /// </summary>
    public virtual void LoadMultiple(__Array aItems)
    {
        if (lUseLoadForDraw)
        {
            lWithCheckBoxes = true;
            _DrawControlsOnLoad(aItems);
        }
        else
        {
            uint i, cnt;
            var aGE = oGUIElementCollection.GUIElements;
            for (cnt = RT.ALen(aGE), i = 1; i <= cnt; i++)
            {
                if (RT.ALen((__Array)__Usual.ToObject(aGE[(int)i - 1])) >= 2 && RT.IsInstanceOfUsual(((IIndexer)aGE[(int)i - 1])[1], (string)h._guielementlogical))
                {
                    GUIElementLogical oCheckBox = (GUIElementLogical)__Usual.ToObject(((IIndexer)aGE[(int)i - 1])[1]);
                    oCheckBox.Control.Value = false;
                    oCheckBox.EnableDisableChildren();
                }
            }
        }

        this.aItems = aItems;
        if (lFillCommonData)
        {
            _FillCommonData(aItems);
        }
        // Cleared after any pre-fill, so the dialog starts unchanged after loading.
        lHasChanged = false;
        Caption = Language.GetLang("LANG_EDITING_OF_MULTIPLE_ITEMS");
    }

    /// <summary>
    /// Calls Save only when something changed; if Save returns false the dialog stays open.
    /// Otherwise it ends with 1.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void OK(params __Usual[] aParams)
    {
        if (lHasChanged && !Save())
        {
            return;
        }
        lHasChanged = false;
        this.EndDialog(new __Usual[] { 1 });
    }

    /// <summary>
    /// With lIgnoreQueryClose set, closing is always allowed.
    /// </summary>
    [ClipperCallingConvention(new string[] { "oE" })]
    public override __Usual QueryClose(params __Usual[] aParams)
    {
        var oE = aParams != null && aParams.Length >= 1 ? aParams[0] : __Usual._NIL;
        if (lIgnoreQueryClose)
        {
            return true;
        }

        return base.QueryClose(new __Usual[] { oE });
    }

    /// <summary>
    /// Returns false and does nothing when lHasChanged is false. With checkboxes, each ticked
    /// binding's value is read once and written into every item, then every item is saved. Without
    /// checkboxes it defers to base.Save.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public override bool Save(params __Usual[] aParams)
    {
        uint i;

        uint cntGuiElementBindings;
        uint cntDbItems;
        bool bRetVal = default;

        if (lHasChanged)
        {
            uint j;
            DBItem oThisDBItem;
            var oGE = default(GUIElement);
            __Usual uContVal;

            Library_XSharp.Functions.ShowWaitCursor();
            if (lWithCheckBoxes)
            {
                cntGuiElementBindings = RT.ALen(aGUIElementBindings);
                cntDbItems = RT.ALen(aItems);

                for (i = 1; i <= cntGuiElementBindings; i++)
                {
                    if (RT.IsInstanceOfUsual(((IIndexer)aGUIElementBindings[(int)i - 1])[0], (string)h._guielementlogical)
                        && (bool)((GUIElementLogical)__Usual.ToObject(((IIndexer)aGUIElementBindings[(int)i - 1])[0])).Value)
                    {
                        oGE = (GUIElement)__Usual.ToObject(((IIndexer)aGUIElementBindings[(int)i - 1])[1]);
                        // Button elements supply their value through the element itself; other
                        // controls supply it through the property named in entry 2.
                        if (RT.IsInstanceOfUsual(oGE, (string)h._guielementbutton))
                        {
                            uContVal = oGE.Value;
                        }
                        else
                        {
                            uContVal = RT.IVarGet(oGE.Control, (string)((IIndexer)aGUIElementBindings[(int)i - 1])[2]);
                        }
                        for (j = 1; j <= cntDbItems; j++)
                        {
                            oThisDBItem = (DBItem)__Usual.ToObject(aItems[(int)j - 1]);
                            if (RT.ALen((__Array)__Usual.ToObject(aGUIElementBindings[(int)i - 1])) == 5)
                            {
                                // Method binding: sends "set" plus the method base with the stored
                                // parameter and the new value.
                                RT.Send(oThisDBItem, RT.String2Symbol((string)("set" + ((IIndexer)aGUIElementBindings[(int)i - 1])[3])), ((IIndexer)aGUIElementBindings[(int)i - 1])[4], uContVal);
                            }
                            else
                            {
                                RT.IVarPut(oThisDBItem, (string)((IIndexer)aGUIElementBindings[(int)i - 1])[3], uContVal);
                            }
                        }


                    }
                }
                // Starts true, so the chain below ends false only if an item's Save returns false.
                bRetVal = true;




                // Checked once. If the owner has a notify method, it receives h._save and the item
                // after each item is saved.
                var lNotify = RT.IsMethod(__Usual.ToObject(this.Owner), (string)h._notify);
                cntDbItems = RT.ALen(aItems);
                for (i = 1; i <= cntDbItems; i++)
                {
                    oThisDBItem = (DBItem)__Usual.ToObject(aItems[(int)i - 1]);
                    // Save runs for every item even after one fails; the save call sits on the
                    // left of the && so it always executes, and bRetVal stays false once any
                    // save returned false.
                    bRetVal = oThisDBItem.Save() && bRetVal;
                    if (lNotify)
                    {
                        RT.Send(this.Owner, h._notify, h._save, oThisDBItem);
                    }
                }
            }
            else
            {
                // Single-item edit: the base class saves the loaded record.
                bRetVal = base.Save();
            }
            // Restores the cursor switched to a wait cursor at the start of this branch.
            Library_XSharp.Functions.ShowNormalCursor();
        }
        return bRetVal;
    }
}
