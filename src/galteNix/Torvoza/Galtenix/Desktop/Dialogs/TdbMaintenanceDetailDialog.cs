/*
 * Builds the edit form for one maintenance routine record: name, cost, interval type with a value
 * editor for that type, duration in hours and minutes, responsible staff, control type and a
 * description. _DrawControls lays the controls out through a DynamicGUIDrawer and binds each one
 * to a record property, either directly in oContainer or, when lWithCheckBoxes is set, through
 * bindings guarded by a logical element. Three interval-value editors share one screen position,
 * and _SetIntervalType keeps exactly one of them visible, tracked in oGECurrentIntervalType. Load,
 * a selection in the interval-type combo and a click that turns on the interval-type logical
 * element all go through _SetIntervalType. After a successful Save the duration properties are
 * read back into their controls.
 */
using XSharp;
using VO;

namespace Torvoza.Galtenix.Desktop.Dialogs
{
    public class TdbMaintenanceDetailDialog : MultipleDBItemDetailDialog
    {
        protected GUIElement oGEName;
        protected GUIElementNumeric oGEHour;
        protected GUIElementNumeric oGEMinutes;
        protected GUIElementComboBox oGEIntervalType;
        /// <summary>
        /// Logical element returned by _AddControl2 for the interval-type row; in checkbox mode the
        /// three interval editors are its children, and ButtonClick reacts when it becomes true.
        /// </summary>
        protected GUIElementLogical oGEIntervalTypeLogic;
        protected GUIElementComboBox oGEIntervalTypeAction;
        protected GUIElementComboBox oGEIntervalTypeCalender;
        protected GUIElementNumeric oGEIntervalTypeHours;
        /// <summary>
        /// The interval editor currently shown. It starts as the calendar editor so that the first
        /// _SetIntervalType call has an editor to hide and clear.
        /// </summary>
        protected GUIElement oGECurrentIntervalType;
        /// <summary>
        /// Label to the left of the interval editor; _SetIntervalType sets its text for each type,
        /// and _DrawControls widens it after drawing.
        /// </summary>
        protected GUIElementFixedText oGECurrentIntervalTypeDesc;

        /// <summary>TdbMaintenanceDetailDialog(oOwner, oProject): one routine's fields, drawn at once, saved to the item Load gives.</summary>
        public TdbMaintenanceDetailDialog(object oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject)
        {
            this._DrawControls();
        }

        /// <summary>
        /// Wraps any value in the runtime's __Usual type that the drawer and binding calls take.
        /// </summary>
        private static __Usual AsUsual(object value)
        {
            return new __Usual(value);
        }

        /// <summary>
        /// Builds a runtime __Array from the given items, used both for combo choice lists and for
        /// drawer rows.
        /// </summary>
        private static __Array MakeArray(params __Usual[] items)
        {
            return new __Array(items);
        }

        /// <summary>
        /// Creates the container, adds each row to the drawer with its binding, draws, and then
        /// adjusts the interval editors, which only have positions after the draw. The order
        /// matters: the Origin and Control.Size reads below depend on Draw having run.
        /// </summary>
        public override void _DrawControls(params __Usual[] a)
        {
            // A fresh container is created on every draw, so all bindings made below go into this
            // one.
            oContainer = new GUIElementDBItemContainer();
            DynamicGUIDrawer oDrawer;
            Torvoza.Galtenix.Classes.TdbManager oPE = (Torvoza.Galtenix.Classes.TdbManager)(object)oProject.TdbManager;
            __Array aIntervalOptions = oPE.MaintenanceIntervalOptions;
            __Array aStaffs = oPE.MaintenanceStaffs;
            __Array aInternalControlOptions = oPE.MaintenanceInternalControlOptions;
            GUIElementLogical oGEVis = null;
            GUIElementComboBox oGEInternalControlType;
            VO.FieldSpec oFS;

            DrawerProperties oProperties = new DrawerProperties();
            oProperties.GroupWidth = 450;
            oDrawer = new DynamicGUIDrawer(AsUsual(oProperties));

            oGEName = new GUIElementText();
            _AddControl(oDrawer, Languages.Language.GetLang("LANG_NAME"), oGEName, f._textvalue, f._name);
            this._AddControl(oDrawer, Languages.Language.GetLang("LANG_TDB_MAINTENANCE_COST"),
                new GUIElementNumeric(8, 0, AsUsual(new priceFieldSpec()), AsUsual(new VO.Dimension(100, 20))), f._value, f._cost);

            // The codes "a", "h" and "c" are the values _SetIntervalType switches on; the 4 is
            // passed straight to the combo constructor.
            oGEIntervalType = new GUIElementComboBox(
                MakeArray(
                    MakeArray(Languages.Language.GetLang("LANG_TDB_MAINTENANCE_INTERVAL_TYPE_ACTION"), "a"),
                    MakeArray(Languages.Language.GetLang("LANG_TDB_MAINTENANCE_INTERVAL_TYPE_HOURS"), "h"),
                    MakeArray(Languages.Language.GetLang("LANG_TDB_MAINTENANCE_INTERVAL_TYPE_CALENDER"), "c")),
                4);
            oGEIntervalTypeLogic = this._AddControl2(oDrawer, Languages.Language.GetLang("LANG_TDB_MAINTENANCE_INTERVAL_TYPE"), oGEIntervalType, f._value, f._intervaltype);
            oGEIntervalType.DefaultVal = "a";

            // Calendar choices come from the manager, the action combo starts empty and is filled
            // when "a" is chosen, and the hours editor takes up to 12 digits.
            oGEIntervalTypeCalender = new GUIElementComboBox(aIntervalOptions, 6, __Usual._NIL, __Usual._NIL, false);
            oGEIntervalTypeAction = new GUIElementComboBox(new __Array(new __Usual[0]), 6, __Usual._NIL, __Usual._NIL, false);
            oGEIntervalTypeHours = new GUIElementNumeric(12, 0, __Usual._NIL, AsUsual(new VO.Dimension(140, 20)));

            oGECurrentIntervalTypeDesc = new GUIElementFixedText("");
            // In checkbox mode the row gets a 13-wide blank text where the checkbox column sits,
            // and the three editors are bound only when oGEIntervalTypeLogic is set, through
            // _AddOnlyToBindings.
            if (lWithCheckBoxes)
            {
                oDrawer.Add(MakeArray(AsUsual(oGECurrentIntervalTypeDesc), AsUsual(new GUIElementFixedText("", AsUsual(new VO.Dimension(13, 20)))),
                    AsUsual(oGEIntervalTypeCalender), AsUsual(oGEIntervalTypeAction), AsUsual(oGEIntervalTypeHours)));

                this._AddOnlyToBindings(oGEIntervalTypeLogic, oGEIntervalTypeCalender, f._value, f._maintenanceintervalastext);
                this._AddOnlyToBindings(oGEIntervalTypeLogic, oGEIntervalTypeAction, f._textvalue, f._maintenanceintervalaction);
                this._AddOnlyToBindings(oGEIntervalTypeLogic, oGEIntervalTypeHours, f._value, f._maintenanceintervalhours);
            }
            else
            {
                oDrawer.Add(MakeArray(AsUsual(oGECurrentIntervalTypeDesc), AsUsual(oGEIntervalTypeCalender), AsUsual(oGEIntervalTypeAction), AsUsual(oGEIntervalTypeHours)));
                // Without checkboxes, all three editors are bound directly, so each writes its own
                // interval property whichever one is visible.
                oContainer.bind(AsUsual(oGEIntervalTypeCalender), (__Usual)f._value, (__Usual)f._maintenanceintervalastext);
                oContainer.bind(AsUsual(oGEIntervalTypeAction), (__Usual)f._textvalue, (__Usual)f._maintenanceintervalaction);
                oContainer.bind(AsUsual(oGEIntervalTypeHours), (__Usual)f._value, (__Usual)f._maintenanceintervalhours);
            }

            // Two-character spec with picture "99", used only for the minutes field so it accepts
            // two digits.
            oFS = new VO.FieldSpec(AsUsual(new VO.HyperLabel((__Usual)f._fieldspec, "", "", "")), "C", 2, 0);
            oFS.Picture = "99";

            oGEHour = new GUIElementNumeric(4, 0, __Usual._NIL, AsUsual(new VO.Dimension(30, 20)));
            oGEMinutes = new GUIElementNumeric(2, 0, AsUsual(oFS), AsUsual(new VO.Dimension(20, 20)));

            // In checkbox mode these duration bindings are made below through aGUIElementBindings
            // instead.
            if (!lWithCheckBoxes)
            {
                oContainer.bind(AsUsual(oGEHour), (__Usual)f._value, (__Usual)f._durationhours);
                oContainer.bind(AsUsual(oGEMinutes), (__Usual)f._value, (__Usual)f._durationminutes);
            }

            if (lWithCheckBoxes)
            {
                oGEVis = new GUIElementLogical();
                oDrawer.Add(Languages.Language.GetLang("LANG_DURATION_HOUR_MINUTES"),
                    MakeArray(AsUsual(oGEVis), AsUsual(oGEHour), AsUsual(new GUIElementFixedText(":")), AsUsual(oGEMinutes)));
                // Each entry is [guarding logical, element, value kind, property], so hours and
                // minutes are only bound while oGEVis is set.
                XSharp.RT.Functions.AAdd(aGUIElementBindings, MakeArray(AsUsual(oGEVis), AsUsual(oGEHour), (__Usual)f._value, (__Usual)f._durationhours));
                XSharp.RT.Functions.AAdd(aGUIElementBindings, MakeArray(AsUsual(oGEVis), AsUsual(oGEMinutes), (__Usual)f._value, (__Usual)f._durationminutes));
            }
            else
            {
                oDrawer.Add(Languages.Language.GetLang("LANG_DURATION_HOUR_MINUTES"),
                    MakeArray(AsUsual(oGEHour), AsUsual(new GUIElementFixedText(":")), AsUsual(oGEMinutes)));
            }
            this._AddControl(oDrawer, Languages.Language.GetLang("LANG_TDB_MAINTENANCE_PERSONELL"),
                new GUIElementComboBox(aStaffs, 6), f._textvalue, f._responsiblestaff);
            oGEInternalControlType = new GUIElementComboBox(aInternalControlOptions, 4);
            // The control-type combo starts at the manager's default option rather than an empty
            // value.
            oGEInternalControlType.DefaultVal = (__Usual)oPE.DefaultMaintenanceInternalControlOption;
            this._AddControl(oDrawer, Languages.Language.GetLang("LANG_TDB_MAINTENANCE_TYPE"),
                oGEInternalControlType, f._textvalue, f._internalcontroltype);
            this._AddControl(oDrawer, Languages.Language.GetLang("LANG_TDB_MAINTENANCE_OPERATIONS"),
                new GUIElementMultiLine(MakeArray(300, 4), 2), f._textvalue, f._maintenancedescription);

            // Draws at x 10 and y five below the canvas height.
            this.Draw(AsUsual(oDrawer), AsUsual(new VO.Point(10, XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 5)));
            this._PostDrawControls(aGUIElements);

            // Stretches the label to end 3 pixels before the editor; for example, a label at X 10
            // and an editor at X 160 gives a width of 147, with the height unchanged.
            oGECurrentIntervalTypeDesc.Control.Size = AsUsual(new VO.Dimension(
                oGEIntervalTypeCalender.Origin.X - oGECurrentIntervalTypeDesc.Origin.X - 3,
                XSharp.RT.Functions.IVarGet(__Usual.ToObject(oGECurrentIntervalTypeDesc.Control.Size), "Height")));

            // All three editors start hidden and are then stacked at the calendar editor's origin,
            // so whichever one _SetIntervalType shows appears in the same place.
            oGEIntervalTypeAction.Hide();
            oGEIntervalTypeHours.Hide();
            oGEIntervalTypeCalender.Hide();

            oGEIntervalTypeAction.Control.Origin = AsUsual(oGEIntervalTypeCalender.Origin);
            oGEIntervalTypeHours.Control.Origin = AsUsual(oGEIntervalTypeCalender.Origin);

            oGECurrentIntervalType = oGEIntervalTypeCalender;

            // Making the editors children of the logical elements ties them to their checkbox
            // state in checkbox mode.
            if (lWithCheckBoxes)
            {
                oGEVis.AddChild(oGEHour);
                oGEVis.AddChild(oGEMinutes);
                oGEIntervalTypeLogic.AddChild(oGEIntervalTypeCalender);
                oGEIntervalTypeLogic.AddChild(oGEIntervalTypeAction);
                oGEIntervalTypeLogic.AddChild(oGEIntervalTypeHours);
            }
        }

        /// <summary>
        /// Reloads the current item only on the change from read-only to editable, so the editable
        /// controls, including the interval editor chosen by Load, show the record's values again.
        /// </summary>
        public override void SetReadOnly(bool lValue)
        {
            bool lWasReadOnly;
            lWasReadOnly = this.lIsReadOnly;
            base.SetReadOnly(lValue);
            if (lWasReadOnly && !this.lIsReadOnly)
            {
                this.Load(oItem, true);
            }
        }

        /// <summary>
        /// Hides and clears the current editor, then makes the editor for cType current, sets the
        /// label text and shows that editor. An unknown code such as "" matches no branch, so the
        /// same editor is shown again with its value cleared and the label unchanged.
        /// </summary>
        public virtual void _SetIntervalType(string cType)
        {
            // Guards calls made before the controls exist, for example a Load before drawing.
            if (XSharp.RT.Functions.Empty(AsUsual(oGECurrentIntervalType.Control)))
            {
                Library_XSharp.Functions.DebugOutput("ERROR: Not setting selection. Current type empty");
                return;
            }
            Torvoza.Galtenix.Classes.TdbManager oPE = (Torvoza.Galtenix.Classes.TdbManager)(object)oProject.TdbManager;
            oGECurrentIntervalType.Hide();
            oGECurrentIntervalType.Value = "";
            if (cType == "a")
            {
                oGECurrentIntervalType = oGEIntervalTypeAction;
                oGECurrentIntervalTypeDesc.Control.TextValue = "Hendelse";
                // The action choices are refilled from the manager each time "a" is chosen, and
                // only when the control really is a ComboBox.
                if (XSharp.RT.Functions.IsInstanceOfUsual(AsUsual(oGEIntervalTypeAction.Control), (string)f._combobox))
                {
                    VO.ComboBox oComboBox = (VO.ComboBox)(object)oGEIntervalTypeAction.Control;
                    oComboBox.FillUsing((__Usual)oPE.MaintenanceInternalActionTypes);
                }
            }
            else if (cType == "h")
            {
                oGECurrentIntervalType = oGEIntervalTypeHours;
                oGECurrentIntervalTypeDesc.Control.TextValue = "Antall timer";
            }
            else if (cType == "c")
            {
                oGECurrentIntervalType = oGEIntervalTypeCalender;
                oGECurrentIntervalTypeDesc.Control.TextValue = "Antall dager";
            }
            oGECurrentIntervalType.Show();
        }

        /// <summary>
        /// The base handler always runs first; only a click on the interval-type logical element
        /// that leaves it true switches the editor.
        /// </summary>
        public override __Usual ButtonClick(params __Usual[] a)
        {
            __Usual oControlEvent = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
            base.ButtonClick(oControlEvent);

            VO.Control oControl = (VO.Control)(object)__Usual.ToObject(!XSharp.RT.Functions.Empty(oControlEvent)
                ? XSharp.RT.Functions.IVarGet(__Usual.ToObject(oControlEvent), "Control")
                : default(__Usual));
            GUIElement oGUIElement;
            // Events with no control end here with NIL.
            if (XSharp.RT.Functions.Empty(AsUsual(oControl)))
            {
                return __Usual._NIL;
            }

            oGUIElement = oGUIElementCollection.GetGUIElementFromControl(oControl);
            if (!XSharp.RT.Functions.Empty(AsUsual(oGUIElement)) && ((object)oGUIElement == (object)oGEIntervalTypeLogic && (bool)oGEIntervalTypeLogic.Value))
            {
                // An interval type that is still empty is set to "c" here, so the calendar editor
                // is shown.
                if (XSharp.RT.Functions.Empty(oGEIntervalType.Value))
                {
                    oGEIntervalType.Value = "c";
                }
                this._SetIntervalType((string)oGEIntervalType.Value);
            }
            return __Usual._NIL;
        }

        public override __Usual ListBoxSelect(params __Usual[] a)
        {
            __Usual oListBoxEvent = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
            // The control is taken from the event before the base handler runs; a null event gives
            // a default value that the Empty check below rejects.
            VO.Control oControl = (VO.Control)(object)__Usual.ToObject(!(oListBoxEvent == AsUsual(null))
                ? XSharp.RT.Functions.IVarGet(__Usual.ToObject(oListBoxEvent), "Control")
                : default(__Usual));

            base.ListBoxSelect(oListBoxEvent);

            // Only selections in the interval-type combo matter, and the chosen code is its value.
            if (!XSharp.RT.Functions.Empty(AsUsual(oControl)) && oGEIntervalType.ContainsControl(oControl))
            {
                this._SetIntervalType((string)oControl.Value);
            }
            return __Usual._NIL;
        }

        /// <summary>
        /// For a TdbMaintenance item, picks the interval editor before base.Load fills the
        /// controls. A non-empty item of another type returns false without loading, and an empty
        /// item goes straight to base.Load.
        /// </summary>
        public override bool Load(Torvoza.Galtenix.Classes.DBRecord oItem, bool lFR)
        {
            if (XSharp.RT.Functions.IsInstanceOfUsual(AsUsual(oItem), (string)f._tdbmaintenance))
            {
                TdbMaintenance oTdbMaintenance = (TdbMaintenance)(object)oItem;
                bool lWasChanged = lHasChanged;
                this._SetIntervalType(oTdbMaintenance.IntervalType);
                // Restores the changed flag, so the clearing in _SetIntervalType does not count as
                // an edit.
                lHasChanged = lWasChanged;
            }
            else if (!XSharp.RT.Functions.Empty(AsUsual(oItem)))
            {
                Library_XSharp.Functions.DebugOutput("WARNING - not of type TdbMaintenance!", AsUsual(oItem));
                return false;
            }
            return base.Load(oItem, lFR);
        }

        public override bool Save(params __Usual[] a)
        {
            // On success, reloads hours and minutes from the record into their controls so they
            // show the saved values, then clears the changed flag.
            bool lReturn = base.Save();
            if (lReturn)
            {
                this.oContainer.ReLoadProperty(f._durationhours);
                this.oContainer.ReLoadProperty(f._durationminutes);
                this.lHasChanged = false;
            }
            return lReturn;
        }

        /// <summary>
        /// Default focus always goes to the name field.
        /// </summary>
        public override void SetFocusInDefaultControl(params __Usual[] a)
        {
            oGEName.SetFocus();
        }
    }
}
