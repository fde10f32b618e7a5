/*
 * Shows a modal input dialog whose controls come either from a ready DynamicGUIDrawer or from
 * parallel arrays of labels, type codes, defaults and widths, which _GetDrawerFromArraySpec turns
 * into a drawer. The controls are not built in the constructor: the first Show calls DrawControls,
 * which sizes the window to the drawer, draws it, adds OK and Cancel buttons and keeps the
 * drawer's data elements in aGUIElements. OKButton reads each element's value into aValues before
 * closing with 1, while CancelButton closes with 0, and both go through EndDialog, which raises
 * DialogClosingEvent first. Settings such as ElementAlignment and SetReadOnly only take effect if
 * made before that first Show.
 */
using System;
using XSharp;
using VO;
using VOWin32APILibrary;
using static XSharp.RT.Functions;

using Desktop.Common.Dialogs.Legacy;

using Languages;

    /// <summary>
    /// Dialog that lays out a variable set of input elements and returns their values in the same
    /// order as the elements were given.
    /// </summary>
    public class DynamicGUIDialogNew : ResizableDialog, IVulcanDialog, IVulcanDialogThatDrawControls
    {

        /// <summary>
        /// Filled from the drawer's DataGUIElements in DrawControls; OKButton reads values from it
        /// in this order, so it is unset until the controls have been drawn.
        /// </summary>
        protected __Array aGUIElements;
        /// <summary>
        /// Replaced by a fresh array of element values only when OK is pressed, so after Cancel it
        /// keeps whatever it held before.
        /// </summary>
        protected __Array aValues;
        /// <summary>
        /// Passed unchanged to the drawer's Draw call; set it through ElementAlignment before the
        /// first Show.
        /// </summary>
        protected __Array aElementAlignment;
        protected DynamicGUIDrawer oDrawer;
        protected bool lReadOnly;
        protected PushButton oOKPB;
        /// <summary>
        /// Set to true in the constructor and nowhere else here; when false, DrawControls creates
        /// the OK button disabled.
        /// </summary>
        protected bool lDefaultEnableOkButton;
        /// <summary>
        /// Guards Show so DrawControls runs only once per dialog instance.
        /// </summary>
        protected bool lControlsDrawn;
        protected bool lShowCancelButton;

        public DynamicGUIDialogNew()
        {
        }

        /// <summary>
        /// DynamicGUIDialogNew(oOwner, nDialogType, cCaption, aLabels or oDrawer, aTypes, aDefault,
        /// lShowCancelButton, aWidths, aCharacterWidths, lReadOnly), as DynamicGUIDialog; the
        /// controls are drawn on the first Show.
        /// </summary>
        public DynamicGUIDialogNew(params __Usual[] args) : base(__Usual.ToObject(DynamicGUIDialog._Arg(args, 0)), "IDD_DEFDLG", true)
        {
            // Argument positions 5, 7 and 8 (defaults, widths, character widths) are read later as
            // arrays only when an array spec is given.
            __Usual uType = DynamicGUIDialog._Arg(args, 1);
            __Usual uCaption = DynamicGUIDialog._Arg(args, 2);
            __Usual uSpec = DynamicGUIDialog._Arg(args, 3);
            __Usual uTypes = DynamicGUIDialog._Arg(args, 4);
            __Usual uCancel = DynamicGUIDialog._Arg(args, 6);
            __Usual uReadOnly = DynamicGUIDialog._Arg(args, 9);
            // Dialog type 1 is the single-line layout and is used when no numeric type is passed;
            // type 2 groups labels and controls into one list.
            int nDialogType = IsNumeric(uType) ? (int)uType : 1;
            if (IsString(uCaption))
            {
                this.Caption = (string)uCaption;
            }
            // The Cancel button is shown unless a logical false is passed explicitly.
            lShowCancelButton = !IsLogic(uCancel) || (bool)uCancel;
            // Read-only applies only for an explicit logical true; any other value leaves the
            // dialog editable.
            lReadOnly = IsLogic(uReadOnly) && (bool)uReadOnly;
            lDefaultEnableOkButton = true;
            aValues = new __Array();
            // If the spec is neither a drawer nor an array paired with an array of types, oDrawer
            // stays null and DrawControls later prints an error and draws nothing.
            object oSpec = __Usual.ToObject(uSpec);
            if (oSpec is DynamicGUIDrawer oSpecDrawer)
            {
                oDrawer = oSpecDrawer;
            }
            else if (oSpec is __Array aSpec && IsArray(uTypes))
            {
                oDrawer = _GetDrawerFromArraySpec(nDialogType, aSpec, (__Array)uTypes, DynamicGUIDialog._ArrayArg(args, 5), DynamicGUIDialog._ArrayArg(args, 7), DynamicGUIDialog._ArrayArg(args, 8));
            }
        }

        private EventHandler<int> eDialogClosingEvent;
        /// <summary>
        /// Invoked by EndDialog with the close result: 1 from OKButton, 0 from CancelButton.
        /// </summary>
        public virtual EventHandler<int> DialogClosingEvent
            { get => eDialogClosingEvent; set => eDialogClosingEvent = value; }
        /// <summary>
        /// Writes straight into the drawer, so a drawer must already have been set by the
        /// constructor.
        /// </summary>
        public virtual DrawerProperties DrawerProperties { set => oDrawer.DrawerProperties = value; }
        public virtual __Array ElementAlignment { set => aElementAlignment = value; }
        public virtual __Array Values { get => aValues; }



        public virtual void Focus() { SetFocus();}

        public virtual unsafe IntPtr GetHandle() { return (IntPtr)Handle(); }

        public virtual string GetCaption() { return Caption; }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "nResult" })]
        public override __Usual EndDialog(params __Usual[] a)
        {
            __Usual nResult = (a?.Length >= 1) ? a[0] : __Usual._NIL;
            // The handler runs before base.EndDialog, so subscribers see the dialog while it is
            // still open.
            if (null != this.eDialogClosingEvent)
                this.eDialogClosingEvent(this, (int)nResult);
            return base.EndDialog(nResult);
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual __Usual CancelButton(params __Usual[] a)
        {
            // Reached through the Cancel button, whose HyperLabel name matches this method.
            EndDialog(0);
            return __Usual._NIL;
        } // cancelbutton


        public virtual DynamicGUIDrawer _GetDrawerFromArraySpec(int nDialogType, __Array aLabels, __Array aTypes, __Array aDefault, __Array aWidths, __Array aCharacterWidths)
        {
            Dimension oDim = null;
            GUIElement oGUIElement = null;
            uint i, iValuesMax, iDefaultValuesMax, iWidthsMax, iCharWidthsMax;
            FieldSpec oFieldSpec;
            DynamicGUIDrawer oMyDrawer;
            __Array aControls = new __Array() {};
            string cElementType = "";
            iValuesMax = ALen(aLabels);
            iDefaultValuesMax = ALen(aDefault);
            iWidthsMax = ALen(aWidths);
            iCharWidthsMax = ALen(aCharacterWidths);
            // aValues is resized to the label count before validation, so it is reset even when
            // null is returned.
            aValues = ArrayCreate(iValuesMax);

            // Labels and types must have equal length, while defaults, widths and character widths
            // may be shorter; with 3 labels and 2 defaults the third element simply gets no
            // default.
            if (iValuesMax != ALen(aTypes))
            {
                QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! number of labels and types must match.");
                return null;
            }

            if (iDefaultValuesMax > iValuesMax)
            {
                QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! default values must be empty or fewer elements than the lables.");
                return null;
            }
            if (iWidthsMax > iValuesMax)
            {
                QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! width values must be empty or fewer elements than the lables.");
                return null;
            }
            if (iCharWidthsMax > iValuesMax)
            {
                QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! Element character width values must be empty or fewer elements than the lables.");
                return null;
            }


            oMyDrawer = new DynamicGUIDrawer();
            for (i = 1; i <= iValuesMax; i++)
            {
                cElementType = (String)aTypes[i - 1];
                // For all types except d and D, a non-empty width entry gives a fixed height of
                // 20, e.g. 150 becomes Dimension(150, 20); a missing or empty entry gives null so
                // the element picks its own size.
                if ("D" != cElementType && "d" != cElementType)
                {
                    oDim = iWidthsMax >= i && !Empty(aWidths[i - 1]) ? new Dimension(aWidths[i - 1], 20) : null;
                }
                // DefaultAlignment false (only for d) means no separate label is added; LeftAlign
                // false (only for CB) stops the default being applied as a value; LastAlign marks
                // C, PW and CB for right alignment in type 1.
                bool DefaultAlignment = true;
                bool LeftAlign = true;
                bool LastAlign = false;
                if ("C" == cElementType || "PW" == cElementType)
                {
                    if ("C" == cElementType)
                    {
                        oGUIElement = new GUIElementText(new __Usual(oDim));
                    }
                    else
                    {
                        oGUIElement = new GUIElementPassword(new __Usual(oDim));
                    }
                    // A character width entry becomes a character FieldSpec on the text or
                    // password element.
                    if (iCharWidthsMax >= i)
                    {
                        oGUIElement.FieldSpec = new FieldSpec(new __Usual(new HyperLabel(String2Symbol("TEXTFIELD"), "", "", "")), "C", aCharacterWidths[i - 1]);
                    }
                    LastAlign = true;

                }
                else if ("l" == cElementType || "L" == cElementType)
                {
                    oGUIElement = new GUIElementLogical();
                }
                else if ("N" == cElementType)
                {
                    // The character width for N is either a two-element array of length and
                    // decimals or a single long length with 2 decimals; {10, 3} gives 10 and 3, 8
                    // gives 8 and 2, and no entry gives 12 and 2.
                    if (iCharWidthsMax >= i)
                    {
                        if (UsualType(aCharacterWidths[i - 1]) == (uint)__UsualType.Array)
                        {
                            if (ALen((XSharp.__Array)aCharacterWidths[i - 1]) != 2)
                            {
                                QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! Array in aCharacterWidths[" + AsString(i) + "] has to have 2 elements");
                                return null;
                            }
                            oFieldSpec = new FieldSpec(new __Usual(new HyperLabel(String2Symbol("N-" + AsString(i)), "", "", "")), "N", aCharacterWidths[i - 1][0], aCharacterWidths[i - 1][1]);
                        }
                        else if (UsualType(aCharacterWidths[i - 1]) == (uint)__UsualType.Long)
                        {
                            oFieldSpec = new FieldSpec(new __Usual(new HyperLabel(String2Symbol("N-" + AsString(i)), "", "", "")), "N", aCharacterWidths[i - 1], 2);
                        }
                        else
                        {
                            QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! aCharacterWidths[" + AsString(i) + "] has to be an array or an int");
                            return null;
                        }
                    }
                    else
                    {
                        oFieldSpec = new FieldSpec(new __Usual(new HyperLabel(String2Symbol("N-" + AsString(i)), "", "", "")), "N", 12, 2);
                    }

                    oGUIElement = new GUIElementNumeric(__Usual._NIL, __Usual._NIL, new __Usual(oFieldSpec), new __Usual(oDim));
                }
                else if ("I" == cElementType)
                {
                    // Without a width entry this element gets a default size of 45 by 20.
                    if (Empty(oDim))
                    {
                        oDim = new Dimension(45, 20);
                    }
                    oGUIElement = new GUIElementNumeric(9, 0, new __Usual(null), new __Usual(oDim), "");
                }
                else if ("P" == cElementType)
                {
                    oGUIElement = new GUIElementDateTimePicker();
                }
                else if ("d" == cElementType)
                {
                    // For d the width entry, when given and non-empty, must be an array of width
                    // and height used directly as the label size.
                    if (iWidthsMax >= i)
                    {
                        if (!Empty(aWidths[i - 1]) && (!IsArray(aWidths[i - 1])))
                        {
                            QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! If size spesified for type 'd' or 'D' an array must be used");
                            return null;
                        }
                        if (!Empty(aWidths[i - 1]))
                        {
                            oDim = new Dimension(aWidths[i - 1][0], aWidths[i - 1][1]);
                        }
                        else
                        {
                            oDim = null;
                        }

                    }
                    else
                    {
                        oDim = null;
                    }
                    // The label text itself becomes the displayed fixed text, which is why no
                    // extra label is added for this type.
                    oGUIElement = new GUIElementFixedText(aLabels[i - 1], new __Usual(oDim));
                    DefaultAlignment = false;
                }
                else if ("CB" == cElementType)
                {
                    // For CB the default entry is required and must be an array; it serves as the
                    // combo box's item list rather than as a selected value.
                    if (iDefaultValuesMax < i || ! IsArray(aDefault[i - 1]))
                    {
                        QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error - default value to type 'CB' bust be given and be of type array");
                        return null;
                    }
                    oGUIElement = new GUIElementComboBox(aDefault[i - 1], 4, new __Usual(oDim));
                    LeftAlign = false;
                    LastAlign = true;
                }
                else if ("D" == cElementType)
                {
                    // For D a non-empty width entry must be an array; when an entry exists, its
                    // value, even an empty one, is passed as the size.
                    if (iWidthsMax >= i)
                    {
                        if (!Empty(aWidths[i - 1]) && (!IsArray(aWidths[i - 1])))
                        {
                            QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! If size spesified for type 'd' or 'D' an array must be used");
                            return null;
                        }
                        if (!Empty(aWidths))
                        {
                            oGUIElement = new GUIElementMultiLine(aWidths[i - 1], 2); // Height is also set to 2
                        }
                    }
                    else
                    {
                        oGUIElement = new GUIElementMultiLine(__Usual._NIL, 2); // Height is also set to 2
                    }
                }
                else
                {
                    // Unknown type codes are skipped with a debug message, so that label gets no
                    // control and no value.
                    Library_XSharp.Functions.DebugOutput("ERROR: Type not supported");
                    continue;
                }
                // Defaults are applied only when one exists at this position and the type is not
                // CB.
                if (LeftAlign && iDefaultValuesMax >= i)
                {
                    oGUIElement.DefaultVal = aDefault[i - 1];
                }
                // In type 1 each element is added to the drawer at once, with its label unless it
                // is a d element.
                if (nDialogType == 1)
                {
                    if (LastAlign)
                    {
                        oGUIElement.OwnerAlignment = 1152;   //For controls that should be aligned right in single line drawer
                    }
                    if (DefaultAlignment)
                        oMyDrawer.Add(aLabels[i - 1], new __Usual(oGUIElement));
                    else
                        oMyDrawer.Add(new __Usual(oGUIElement));
                }
                else 
                {
                    // Other dialog types collect label and control pairs in aControls, which is
                    // handed to the drawer as one group below when the type is 2.
                    if (DefaultAlignment)
                        aControls.Add(new __Usual(new GUIElementFixedText(aLabels[i - 1])));
                    aControls.Add(new __Usual(oGUIElement));
                }
            }
            if (nDialogType == 2)
            {
                oMyDrawer.Add(aControls);
            }
            return oMyDrawer;
        } // _GetDrawerFromArraySpec        

        /// <summary>
        /// Builds the window from the drawer and must run before OKButton, which depends on
        /// aGUIElements; Show calls it once.
        /// </summary>
        public virtual void DrawControls()
        {
            int WindowXSpacing = 15;

            if (Empty(oDrawer))
            {
                QOut("DynamicGUIDialog:Show() Drawer empty - unable to draw");
                return;
            }
            // Set before drawing so a later Show does not draw a second time.
            lControlsDrawn = true;

            // A temporary 100 by 100 size lets the frame thickness be measured: size minus canvas,
            // e.g. 100 minus 84 gives a border of 16.
            this.Size = new __Usual(new Dimension(100, 100));
            int WindowBorderWidth = (int)(IVarGet(__Usual.ToObject(this.Size), "Width") - IVarGet(__Usual.ToObject(this.CanvasArea), "Width"));
            int WindowBorderHeight = (int)(IVarGet(__Usual.ToObject(this.Size), "Height") - IVarGet(__Usual.ToObject(this.CanvasArea), "Height"));


            BoundingBox oBB;

            // Width is the drawer's width but at least 180, plus a 15 margin on each side and the
            // border; a drawer width of 250 and border 16 give 296.
            int nNewWidth = ((int)Max(oDrawer.GetCalculatedWidth(this), 180)) + (2 * WindowXSpacing + WindowBorderWidth);
            this.Size = new __Usual(new Dimension(nNewWidth, IVarGet(__Usual.ToObject(this.Size), "Height")));

            // Drawing starts 15 from the left and 15 below the canvas top; the returned box gives
            // the space the elements used.
            oBB = oDrawer.Draw(new __Usual(this), new __Usual(new Point(WindowXSpacing, IVarGet(__Usual.ToObject(this.CanvasArea), "Top") - WindowXSpacing)), 
                1, 
                aElementAlignment);
            aGUIElements = oDrawer.DataGUIElements;

            // Buttons are 80 wide and right-aligned with a 15 margin; when Cancel is shown it
            // takes the rightmost place and OK moves 100 to its left.
            int nButtonX = (int)(IVarGet(__Usual.ToObject(this.CanvasArea), "Width") - 80 - WindowXSpacing);
            uint iElementMax;

            if (lShowCancelButton)
            {
                PushButton oCancelPB = new PushButton(new __Usual(this), 2, new __Usual(new Point(nButtonX, oBB.Bottom - 20 - WindowXSpacing)), new __Usual(new Dimension(80, 20)), "", 0x00010000);
                oCancelPB.HyperLabel = new __Usual(new HyperLabel(String2Symbol("CANCELBUTTON"), Language.GetLang("LANG_CANCEL"), "", ""));
                oCancelPB.OwnerAlignment = 16512;
                oCancelPB.Show();
                nButtonX = nButtonX - 100;
            }
            oOKPB = new PushButton(new __Usual(this), 1, 
                new __Usual(new Point(nButtonX, oBB.Bottom - 20 - WindowXSpacing)), 
                new __Usual(new Dimension(80, 20)), "", 0x00010001);
            // The HyperLabel names OKBUTTON and CANCELBUTTON match this class's OKButton and
            // CancelButton methods.
            oOKPB.HyperLabel = new __Usual(new HyperLabel(String2Symbol("OKBUTTON"), Language.GetLang("LANG_OK"), "", ""));
            oOKPB.OwnerAlignment = 16512;
            if (lReadOnly || !lDefaultEnableOkButton)
            {
                oOKPB.Disable();
            }
            oOKPB.Show();
            // Final height is the drawn box, 15 margin above and below, 30 for the button row and
            // the border.
            this.Size = new __Usual(new Dimension(nNewWidth, oBB.Height + 2 * WindowXSpacing + 30 + WindowBorderHeight));
            iElementMax = ALen(aGUIElements);
            
            // Read-only is pushed to every element, and focus goes to the first editable element
            // that has a control.
            for (uint i = 1; i <= iElementMax; i++)
            {
                GUIElement oCurrElement = (GUIElement)__Usual.ToObject(aGUIElements[i - 1]);
                oCurrElement.SetReadOnly(lReadOnly);
                if (!oCurrElement.IsReadOnly)
                {
                    Control oControl2set = oCurrElement.Control;
                    if (!Empty(oControl2set))
                    {
                        oControl2set.SetFocus();
                        break;
                    }
                }
            }

        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual __Usual OKButton(params __Usual[] a)
        {
            // Values are collected in element order, so their positions match the original spec
            // and element list.
            __Array aNewValues = new __Array() { };
            uint iElementMax = ALen(this.aGUIElements);
            for (uint i = 1; i <= iElementMax; i++)
            {
                GUIElement oCurrElement = (GUIElement)__Usual.ToObject(aGUIElements[i - 1]);
                aNewValues.Add( oCurrElement.Value);
            }
            aValues = aNewValues;
            EndDialog(1);
            
            return __Usual._NIL;
        } // OKButton

        

        /// <summary>
        /// Only takes effect before the first Show, because DrawControls applies the flag to the
        /// elements.
        /// </summary>
        public virtual void SetReadOnly(bool l) { lReadOnly = l; }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "kShowState" })]
        public override __Usual Show(params __Usual[] a)
        {
            // The show state defaults to 3 when empty, and the finally block writes the used value
            // back into the caller's argument array.
            int iNumParamsPassed = (a?.Length) ?? 0;
            __Usual kShowState = (iNumParamsPassed >= 1) ? a[0] : __Usual._NIL;

            try
            {

                if (!lControlsDrawn)
                {
                    this.DrawControls();
                }
                if (Empty(kShowState))
                {
                    kShowState = 3;
                }
                return base.Show(kShowState);
            }
            finally { if (iNumParamsPassed >= 1) { a[0] = kShowState; } }
        }





    } // DynamicGUIDialogNew
