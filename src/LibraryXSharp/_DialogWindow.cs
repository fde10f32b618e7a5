/*
 * Builds an input dialog from parallel arrays: labels, type codes ("C", "P", "N", "I", "S", "L"),
 * defaults and widths. Each entry becomes one label plus one control, and OK and Cancel buttons
 * are added last. The constructor runs New, which sizes the dialog, creates the controls and
 * appends each one to aElems in label order. Values reads and writes those controls' TextValue by
 * the same position. Closing through OKButton (1), CancelButton (0) or EndDialog raises
 * DialogClosingEvent with the result before the base class ends the dialog.
 */
using System;
using Desktop.Common.Dialogs.Legacy;
using Languages;
using Library_XSharp;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;

public class _DialogWindow : VO.DialogWindow, IVulcanDialog
{
    /// <summary>
    /// Win32 window, edit and button style bits, passed to control constructors and SetStyle.
    /// </summary>
    private const int WS_TABSTOP = 0x00010000;
    private const int WS_BORDER = 0x00800000;
    private const int ES_PASSWORD = 0x0020;
    private const int ES_AUTOHSCROLL = 0x0080;
    private const int ES_WANTRETURN = 0x1000;
    private const int BS_DEFPUSHBUTTON = 0x0001;
    private const int BS_AUTOCHECKBOX = 0x0003;
    private const int BS_LEFTTEXT = 0x0020;

    /// <summary>
    /// One created control per label, in aLabels order, including checkboxes; Values relies on this
    /// positional match. If New returns early, only the controls built so far are here.
    /// </summary>
    protected __Array aElems;
    private EventHandler<int> eDialogClosingEvent;

    // properties
    public virtual EventHandler<int> DialogClosingEvent
    {
        get { return eDialogClosingEvent; }
        set { eDialogClosingEvent = value; }
    }

    public virtual __Array Fields
    {
        get { return aElems; }
    }

    public virtual __Array Values
    {
        get
        {
            uint nPos;
            // Builds a fresh array of the same length, casting each control's TextValue to string
            // and trimming it.
            uint nLen = ALen(aElems);
            __Array ret = ArrayCreate(nLen);
            for (nPos = 1; nPos <= nLen; nPos++)
            {
                ret[(int)nPos - 1] = XSharp.Core.Functions.AllTrim((string)IVarGet(__Usual.ToObject(aElems[(int)nPos - 1]), "TextValue"));
            }
            return ret;
        }
        set
        {
            __Array arrV = value;
            uint nPos;
            uint nLen = ALen(arrV);
            // An array longer than aElems is ignored entirely. A shorter one updates only the
            // leading controls and leaves the rest unchanged.
            if (nLen > ALen(aElems))
            {
                return;
            }

            for (nPos = 1; nPos <= nLen; nPos++)
            {
                IVarPut(__Usual.ToObject(aElems[(int)nPos - 1]), "TextValue", XSharp.Core.Functions.AllTrim((string)arrV[(int)nPos - 1]));
            }
        }
    }

    /// <summary>
    /// Builds the dialog's labels, fields and buttons (see New); a NIL lModal gives a modal dialog.
    /// </summary>
    public _DialogWindow(__Usual oOwner, int nDialogType, string cCaption, __Array aLabels, __Array aTypes, __Array aDefault,
        __Usual lModal = default, __Array aWidths = null, __Array aElemWidths = null)
        : base(__Usual.ToObject(oOwner), null, __Usual.ToObject(lModal))
    {
        // aElems must exist before New runs, because New appends to it with AAdd.
        aElems = new __Array(new __Usual[0]);
        this.New(nDialogType, cCaption, aLabels, aTypes, aDefault, aWidths, aElemWidths);
    }

    // methods
    public virtual void Focus()
    {
        this.SetFocus();
    }

    public virtual IntPtr GetHandle()
    {
        return (IntPtr)this.Handle();
    }

    public virtual string GetCaption()
    {
        return this.Caption;
    }

    [ClipperCallingConvention(new string[] { "nResult" })]
    public override __Usual EndDialog(params __Usual[] args)
    {
        // A call with no argument yields NIL here; the handler gets the int result before
        // base.EndDialog runs.
        __Usual nResult = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
        int nResultValue = (int)nResult;
        if (eDialogClosingEvent != null)
        {
            eDialogClosingEvent(this, nResultValue);
        }
        return base.EndDialog(nResult);
    }

    public virtual void CancelButton()
    {
        // Cancel reports 0 through EndDialog, so DialogClosingEvent fires here too.
        EndDialog(0);
    }

    [ClipperCallingConvention(new string[] { "oE" })]
    public override __Usual KeyUp(params __Usual[] args)
    {
        __Usual oE = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
        return base.KeyUp(oE);
    }

    public virtual _DialogWindow New(int nDialogType, string cCaption, __Array aLabels, __Array aTypes, __Array aDefault, __Array aWidths, __Array aElemWidths)
    {
        int dlgSize, dlgWidth;
        int line, nNum;
        int labelWidth = 0;
        int elemWidth = 0;
        int actWidth;
        int nMTLabelWidth;
        int nxPos = 0;
        int nxLeft = 0;
        int nyPos = 0;
        // IDs are pre-incremented from 3, so labels and controls get 4, 5, 6 and so on, while 1
        // and 2 go to the OK and Cancel buttons.
        int nOff = 3;
        int checkWidth;
        __Array mxPos = null;
        VO.TextControl oElem = null;
        VO.FixedText oLabel;
        VO.Point labelPos, elemPos;
        VO.FieldSpec oFieldSpec;
        VO.BoundingBox oArea;
        VO.PushButton oOkButton, oCancelButton;
        const int elemOffset = 20;
        const int btnWidth = 80;
        const int btnHeight = 20;
        const int rightMargin = 10;

        this.Caption = cCaption;
        this.Font = new VO.Font(15);

        // nNum, taken from aLabels, drives every loop below; the other arrays are indexed by the
        // same position.
        nNum = (int)ALen(aLabels);          // number of elements

        // parameter check
        if (nNum != (int)ALen(aTypes))
        {
            // These checks only print a message; layout continues afterwards with whatever arrays
            // were passed.
            QOut("_DialogWindow:New() :: Error! number of labels and types must match.");
        }
        else if (!Empty(aDefault) && nNum != (int)ALen(aDefault))
        {
            QOut("_DialogWindow:New() :: Error! default values must be empty or same length as lables.");
        }
        else if (!Empty(aWidths) && nNum != (int)ALen(aWidths))
        {
            QOut("_DialogWindow:New() :: Error! width values must be empty or same length as lables.");
        }
        else if (!Empty(aElemWidths) && nNum < (int)ALen(aElemWidths))
        {
            // aElemWidths may be shorter than aLabels; entries past its end get the default field
            // specs further down.
            QOut("_DialogWindow:New() :: Error! Element width values must be empty or fewer elements than the lables.");
        }

        // dialog type check
        // this type will set the left edge of the dialog elements to be aligned, with the text right aligned in front of them
        if (nDialogType == 1)
        {
            // set dlg size
            dlgSize = 3 * elemOffset + nNum * (20 + rightMargin) + 30;
            // Example for 3 lines: dlgSize = 60 + 3*30 + 30 = 180, and the window height becomes
            // 150.
            actWidth = 0;
            elemWidth = 0;

            // First pass: validates each type and keeps the widest control width in elemWidth. An
            // "L" entry sets no width when aWidths is empty, so actWidth keeps the previous line's
            // value. For types C then N with no aWidths, actWidth is 140 then 45, and elemWidth
            // ends at 140.
            for (line = 1; line <= nNum; line++)
            {
                // check if given types are valid
                if (!SameType(aTypes[line - 1], "N") && !SameType(aTypes[line - 1], "C") && !SameType(aTypes[line - 1], "I") && !SameType(aTypes[line - 1], "P") && !SameType(aTypes[line - 1], "S") && !SameType(aTypes[line - 1], "L"))
                {
                    QOut("_DialogWindow:New() :: Error! ElementType : '" + AsString(aTypes[line - 1]) + "' not implemented.");
                    this.EndDialog(0);
                    return this;
                }

                // check for element widths
                if (!Empty(aWidths))
                {
                    actWidth = (int)aWidths[line - 1];
                }
                else if (SameType(aTypes[line - 1], "C") || SameType(aTypes[line - 1], "P")) // will default to 140
                {
                    actWidth = 140;
                }
                else if (SameType(aTypes[line - 1], "N") || SameType(aTypes[line - 1], "I") || SameType(aTypes[line - 1], "S")) // will default to 45
                {
                    actWidth = 45;
                }

                if (actWidth > elemWidth)
                {
                    elemWidth = actWidth;
                }
            }

            // measure width of longest label
            labelWidth = 0;
            // The widest label sets one shared control column. With labelWidth 60: nxPos =
            // 60+10+20 = 90, and dlgWidth = 40+10+60+140 = 250.
            for (line = 1; line <= nNum; line++)
            {
                nMTLabelWidth = (int)IVarGet(__Usual.ToObject(this.SizeText(aLabels[line - 1])), "width");
                if (nMTLabelWidth > labelWidth)
                {
                    labelWidth = nMTLabelWidth;
                }
            }
            nxPos = labelWidth + rightMargin + elemOffset;
            dlgWidth = 2 * elemOffset + rightMargin + labelWidth + elemWidth; // borders + right margin left of elements + label width + element width
        }
        // this type will not align to the left, but let the dialog labels and elements follow each other directly
        else if (nDialogType == 2)
        {
            // mxPos[i] is the x of column i, and each column is max(label width, control width) +
            // 10 wide. Example with labels 50 and 30 wide and types C, N: mxPos = {20, 170}, and
            // dlgWidth = 40 + 150 + 55 - 10 = 235.
            mxPos = ArrayCreate((uint)nNum);    // create array holding the x positions of the labels
            mxPos[0] = elemOffset;              // set first to elem offset

            // dlg size
            dlgSize = 3 * elemOffset + 40 + 30;
            dlgWidth = 2 * elemOffset;

            // calculations of positions all horizontal (label + element in line)
            for (line = 1; line <= nNum; line++)
            {
                if (!SameType(aTypes[line - 1], "N") && !SameType(aTypes[line - 1], "C") && !SameType(aTypes[line - 1], "I") && !SameType(aTypes[line - 1], "P") && !SameType(aTypes[line - 1], "S") && !SameType(aTypes[line - 1], "L"))
                {
                    QOut("_DialogWindow:New() :: Error! ElementType : '" + AsString(aTypes[line - 1]) + "' not implemented.");
                    this.EndDialog(0);
                    return this;
                }

                // check for element sizes
                if (!Empty(aWidths))
                {
                    // When aWidths is empty, "L" keeps the previous line's elemWidth, or 0 on the
                    // first line. "S" defaults to 55 here but to 45 in type 1.
                    elemWidth = (int)aWidths[line - 1];
                }
                else if (SameType(aTypes[line - 1], "C") || SameType(aTypes[line - 1], "P")) // will default to 140
                {
                    elemWidth = 140;
                }
                else if (SameType(aTypes[line - 1], "N") || SameType(aTypes[line - 1], "I")) // will default to 45
                {
                    elemWidth = 45;
                }
                else if (SameType(aTypes[line - 1], "S"))
                {
                    elemWidth = 55;
                }

                // check mnemonic label width
                nMTLabelWidth = (int)IVarGet(__Usual.ToObject(this.SizeText(aLabels[line - 1])), "width");

                // now sum up for dialog width
                // ex:
                // +-------------------------+------------------------------+
                // |Label | Label width | Label offset | Element | elemOffset|
                // +-------------------------+------------------------------+
                dlgWidth = dlgWidth + (Math.Max(nMTLabelWidth, elemWidth) + rightMargin);

                // fill array with positions
                if (line < nNum)
                {
                    mxPos[line] = mxPos[line - 1] + (Math.Max(nMTLabelWidth, elemWidth) + rightMargin);
                }
                else    // don't add rightMargin after last element
                {
                    dlgWidth = dlgWidth - rightMargin;
                }
            }
        }
        // default dialog type gets error
        else
        {
            // An unknown dialog type returns with no controls and no buttons.
            QOut("_DialogWindow:New() :: Error! DialogType : '" + AsString(nDialogType) + "' not implemented.");
            return this;
        }

        // check if left and right buttons might stick out of the dialog, then resize
        if (dlgWidth < 3 * btnWidth + 2 * elemOffset)
        {
            // Enforces a minimum width of 280 (three button widths plus both borders), so the two
            // centred buttons fit; the 235 from the example above becomes 280.
            dlgWidth = 3 * btnWidth + 2 * elemOffset;
        }
        this.Size = new VO.Dimension(dlgWidth, dlgSize - 30);

        // nyPos starts 50 below dlgSize and, in type 1, drops 30 per line; the buttons sit at y 5,
        // so the lines run downward from the top.
        nyPos = dlgSize - elemOffset - 30;
        nxLeft = elemOffset;
        for (line = 1; line <= nNum; line++)
        {
            // alignment calculations
            if (nDialogType == 1)
            {
                labelPos = new VO.Point(nxLeft, nyPos - 20);
            }
            else
            {
                labelPos = new VO.Point(mxPos[line - 1], nyPos - 20);
            }
            // measure mnemonic label width
            nMTLabelWidth = (int)(IVarGet(__Usual.ToObject(this.SizeText(aLabels[line - 1])), "width") + 2);

            // create the dialog elements
            // create mnemonic label
            oLabel = new VO.FixedText(this, ++nOff, labelPos, new VO.Dimension(nMTLabelWidth, 20), aLabels[line - 1]);
            oLabel.Show();

            // now the dialog element itself: different according to type
            if (nDialogType == 1)
            {
                elemPos = new VO.Point(nxPos, nyPos - 20);
            }
            else
            {
                elemPos = new VO.Point(mxPos[line - 1], nyPos - 40);
            }

            // now create the element itself
            if (SameType(aTypes[line - 1], "C"))  // single line edit
            {
                if (!Empty(aWidths))
                {
                    oElem = new _DialogSingleLineEdit(this, ++nOff, elemPos, new VO.Dimension(aWidths[line - 1], 20), ES_AUTOHSCROLL);
                }
                else
                {
                    oElem = new _DialogSingleLineEdit(this, ++nOff, elemPos, new VO.Dimension(140, 20), ES_AUTOHSCROLL);   // 140 is default size for C Elements
                }

                // check for FieldSpec and if a length of the text input has been specified
                if (!Empty(aElemWidths) && (int)ALen(aElemWidths) >= line)
                {
                    oFieldSpec = new VO.FieldSpec(new VO.HyperLabel(String2Symbol("C-" + AsString(line)), "", "", ""), "C", aElemWidths[line - 1]);
                    oElem.FieldSpec = oFieldSpec;
                }
            }
            else if (SameType(aTypes[line - 1], "L")) // checkbox
            {
                // The checkbox takes the label's place and shows the label text itself
                // (BS_LEFTTEXT), so the FixedText just created is hidden. In type 1 it spans to
                // the control column plus 13: nxPos 90, nxLeft 20 gives 83.
                if (nDialogType == 1)
                {
                    checkWidth = nxPos - nxLeft + 13;
                }
                else
                {
                    checkWidth = nMTLabelWidth + 10 + elemOffset + 13;
                }
                oElem = new VO.CheckBox(this, ++nOff, labelPos, new VO.Dimension(checkWidth, 20), aLabels[line - 1], WS_TABSTOP | BS_LEFTTEXT | BS_AUTOCHECKBOX);
                oLabel.Hide();
            }
            else if (SameType(aTypes[line - 1], "P"))  // password edit
            {
                if (!Empty(aWidths))
                {
                    oElem = new _DialogSingleLineEdit(this, ++nOff, elemPos, new VO.Dimension(aWidths[line - 1], 20), ES_AUTOHSCROLL | ES_PASSWORD);
                }
                else
                {
                    oElem = new _DialogSingleLineEdit(this, ++nOff, elemPos, new VO.Dimension(140, 20), ES_AUTOHSCROLL | ES_PASSWORD);    // 140 is default size for C Elements
                }

                // check for FieldSpec and if a length of the text input has been specified
                if (!Empty(aElemWidths) && (int)ALen(aElemWidths) >= line)
                {
                    oFieldSpec = new VO.FieldSpec(new VO.HyperLabel(String2Symbol("C-" + AsString(line)), "", "", ""), "C", aElemWidths[line - 1]);
                    oElem.FieldSpec = oFieldSpec;
                }
            }
            else if (SameType(aTypes[line - 1], "N"))  // numeric input
            {
                if (!Empty(aWidths))
                {
                    oElem = new _DialogRightSLE(this, ++nOff, elemPos, new VO.Dimension(aWidths[line - 1], 20), ES_AUTOHSCROLL);
                }
                else
                {
                    oElem = new _DialogRightSLE(this, ++nOff, elemPos, new VO.Dimension(45, 20), ES_AUTOHSCROLL);
                }

                // check for length and decimals specs
                if (!Empty(aElemWidths) && (int)ALen(aElemWidths) >= line)
                {
                    // A two-element array gives {length, decimals}, and a plain integer gives that
                    // length with 2 decimals. Anything else prints an error and returns before the
                    // default values and buttons are set up. With no entry at all, the spec is 12
                    // digits with 2 decimals.
                    if (IsArray(aElemWidths[line - 1]))
                    {
                        __Array aNumSpec = (__Array)aElemWidths[line - 1];
                        if (ALen(aNumSpec) != 2)
                        {
                            QOut("_DialogWindow:New() :: Error! Array in aElemWidths[" + AsString(line) + "] has to have 2 elements");
                            return this;
                        }
                        oFieldSpec = new VO.FieldSpec(new VO.HyperLabel(String2Symbol("N-" + AsString(line)), "", "", ""), "N", aNumSpec[0], aNumSpec[1]);
                    }
                    else if (IsLong(aElemWidths[line - 1]))
                    {
                        oFieldSpec = new VO.FieldSpec(new VO.HyperLabel(String2Symbol("N-" + AsString(line)), "", "", ""), "N", aElemWidths[line - 1], 2);
                    }
                    else
                    {
                        QOut("_DialogWindow:New() :: Error! aElemWidths[" + AsString(line) + "] has to be an array or an int");
                        return this;
                    }
                }
                else
                {
                    oFieldSpec = new VO.FieldSpec(new VO.HyperLabel(String2Symbol("N-" + AsString(line)), "", "", ""), "N", 12, 2);
                }
                oElem.FieldSpec = oFieldSpec;
            }
            else if (SameType(aTypes[line - 1], "I") || SameType(aTypes[line - 1], "S"))
            {
                if (!Empty(aWidths))
                {
                    oElem = new _DialogRightSLE(this, ++nOff, elemPos, new VO.Dimension(aWidths[line - 1], 20), ES_AUTOHSCROLL);
                }
                else
                {
                    oElem = new _DialogRightSLE(this, ++nOff, elemPos, new VO.Dimension(45, 20), ES_AUTOHSCROLL);
                }

                // Integer entries use a character field whose picture is all 9s: a width of 5
                // gives "99999". The default is nine 9s.
                if (!Empty(aElemWidths) && (int)ALen(aElemWidths) >= line)
                {
                    oFieldSpec = new VO.FieldSpec(new VO.HyperLabel(String2Symbol("I-" + AsString(line)), "", "", ""), "C", aElemWidths[line - 1]);
                    oFieldSpec.Picture = Pad("", (int)aElemWidths[line - 1], "9");
                }
                else
                {
                    oFieldSpec = new VO.FieldSpec(new VO.HyperLabel(String2Symbol("I-" + AsString(line)), "", "", ""), "C", 9);
                    oFieldSpec.Picture = "999999999";
                }
                oElem.FieldSpec = oFieldSpec;
            }

            // some style settings
            oElem.SetStyle(WS_TABSTOP);
            oElem.SetStyle(WS_BORDER, false);
            oElem.SetStyle(ES_WANTRETURN, false);

            // fill in default values if given
            if (!Empty(aDefault))
            {
                // Defaults are applied by position whenever aDefault is not empty.
                oElem.TextValue = aDefault[line - 1];
            }

            // make the element visible in the dialog and append it to the dialog-element-array
            oElem.Show();
            // Appending here keeps aElems in the same order as aLabels, which the Values property
            // depends on.
            AAdd(aElems, oElem);

            // calculate cartesian y-positions: vertical spaced
            if (nDialogType == 1)
            {
                nyPos = nyPos - (20 + rightMargin);
            }
        }

        // dialog layout and position
        if (IsAccess(__Usual.ToObject(this.Owner), "CanvasArea"))
        {
            oArea = (VO.BoundingBox)__Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), "CanvasArea"));
            this.Origin = new VO.Point(oArea.Width / 2 - dlgWidth / 2, oArea.Height / 2 - dlgSize / 2);
        }

        // OK is the default button, with ID 1. Centring is x = dlgWidth/2 - 120 for OK and
        // dlgWidth/2 + 40 for Cancel, so a width of 280 places them at 20..100 and 180..260.
        oOkButton = new VO.PushButton(this, 1, new VO.Point(dlgWidth / 2 - 1.5 * btnWidth, 5), new VO.Dimension(btnWidth, btnHeight), "", WS_TABSTOP | BS_DEFPUSHBUTTON);
        // Button captions come from Language.GetLang for the current language.
        oOkButton.HyperLabel = new VO.HyperLabel(String2Symbol("OKBUTTON"), Language.GetLang("LANG_OK"), "", "");
        oOkButton.Show();

        oCancelButton = new VO.PushButton(this, 2, new VO.Point(dlgWidth / 2 + btnWidth / 2, 5), new VO.Dimension(btnWidth, btnHeight));
        oCancelButton.HyperLabel = new VO.HyperLabel(String2Symbol("CANCELBUTTON"), Language.GetLang("LANG_CANCEL"), "", "");
        oCancelButton.SetStyle(WS_TABSTOP);
        oCancelButton.Show();

        return this;
    }

    public virtual void OKButton()
    {
        // OK reports 1 through EndDialog, so DialogClosingEvent receives 1.
        EndDialog(1);
    }

    private static bool SameType(__Usual elemType, string code)
    {
        // Compares the type code using X#'s inexact "=" equality instead of an exact comparison.
        return __Usual.__InexactEquals(elemType, code);
    }
}
