/*
 * Builds a modal form dialog from one of three inputs: a ready drawer, an array of form elements,
 * or parallel arrays of labels and type codes that _GetDrawerFromArraySpec turns into elements.
 * Controls are drawn only once, on the first Show, by DrawControls. That method sizes the dialog
 * to the drawer, adds the OK and optional Cancel buttons, and applies the read-only state. OK
 * copies each data element's value into Values and ends the dialog with 1, while Cancel ends it
 * with 0. DrawerProperties needs a drawer to exist, and SetReadOnly and ElementAlignment only take
 * effect if set before the first Show.
 */
using System;
using System.Linq;
using XSharp;
using static XSharp.RT.Functions;

using VO;
using Library_XSharp;

using Languages;

public class DynamicGUIDialog : ResizableDialog
{
	private const int ElementOwnerAlignment = 1152;
	private const int ButtonOwnerAlignment = 16512;
	private const int CancelButtonStyle = 65536;
	private const int OKButtonStyle = 65537;
	/// <summary>
	/// Passed as the element-type argument to the drawer's Draw.
	/// </summary>
	private const int DrawElementTypeGUIElement = 1;
	/// <summary>
	/// Show falls back to this state when no show state is given.
	/// </summary>
	private const int ShowStateModal = 3;

	/// <summary>
	/// Filled from the drawer's data elements in DrawControls; OKButton reads values from it in the
	/// same order.
	/// </summary>
	protected __Array aGUIElements;
	/// <summary>
	/// Empty until OK is pressed, or sized to the label count when the array spec is used.
	/// </summary>
	protected __Array aValues;
	protected __Array aElementAlignment;
	protected DynamicGUIDrawer oDrawer;
	protected bool lReadOnly;
	protected bool lDefaultEnableOkButton;
	protected PushButton oOKPB;
	/// <summary>
	/// Keeps Show from drawing the controls a second time.
	/// </summary>
	protected bool lControlsDrawn;
	protected bool lShowCancelButton;

	/// <summary>
	/// DynamicGUIDialog(oOwner, nDialogType, cCaption, uSpec, aTypes, aDefault, lShowCancelButton,
	/// aWidths, aCharacterWidths, lReadOnly): a modal dialog of form elements with OK (and Cancel).
	/// uSpec is a drawer, an array of form elements, or an array of labels that aTypes ("C", "D",
	/// "N", "I", "L", ...) and the defaults and widths turn into elements (nDialogType 1 draws
	/// them in one column, 2 in two). OK puts the elements' values into Values.
	/// </summary>
	public DynamicGUIDialog(params __Usual[] args) : base(__Usual.ToObject(_Arg(args, 0)), "IDD_DEFDLG", true)
	{
		__Usual uType = _Arg(args, 1);
		__Usual uCaption = _Arg(args, 2);
		__Usual uSpec = _Arg(args, 3);
		__Usual uTypes = _Arg(args, 4);
		__Usual uCancel = _Arg(args, 6);
		// Arguments 5, 7 and 8 (defaults, widths, character widths) are only read by the
		// label-and-type branch.
		__Usual uReadOnly = _Arg(args, 9);
		int nDialogType = IsNumeric(uType) ? (int)uType : 1;
		if (IsString(uCaption))
		{
			this.Caption = (string)uCaption;
		}
		// Cancel is shown unless a logic false is passed; NIL gives true.
		lShowCancelButton = !IsLogic(uCancel) || (bool)uCancel;
		// Read-only only when a logic true is passed.
		lReadOnly = IsLogic(uReadOnly) && (bool)uReadOnly;
		lDefaultEnableOkButton = true;
		aValues = new __Array();
		object oSpec = __Usual.ToObject(uSpec);
		// The checks run in order: drawer, then labels with a types array, then a plain element
		// array. Any other spec leaves oDrawer null, so DrawControls prints a message and draws
		// nothing.
		if (oSpec is DynamicGUIDrawer oSpecDrawer)
		{
			oDrawer = oSpecDrawer;
		}
		else if (oSpec is __Array aSpec && IsArray(uTypes))
		{
			// Can return null on bad arrays, which DrawControls then reports as an empty drawer.
			oDrawer = _GetDrawerFromArraySpec(nDialogType, aSpec, (__Array)uTypes, _ArrayArg(args, 5), _ArrayArg(args, 7), _ArrayArg(args, 8));
		}
		else if (oSpec is __Array aElements)
		{
			// Form elements (or rows of them) drawn one row each.
			oDrawer = new DynamicGUIDrawer();
			for (uint i = 1; i <= ALen(aElements); i++)
			{
				// X# arrays are read here with a zero-based index, so position i is element i-1.
				oDrawer.Add(aElements[(int)i - 1]);
			}
		}
	}

	internal static __Usual _Arg(__Usual[] args, int n)
	{
		// Missing trailing arguments read as NIL.
		return args != null && args.Length > n ? args[n] : __Usual._NIL;
	}

	internal static __Array _ArrayArg(__Usual[] args, int n)
	{
		__Usual u = _Arg(args, n);
		// A non-array becomes an empty array, so ALen gives 0 and the per-index checks fall back
		// to defaults.
		return IsArray(u) ? (__Array)u : new __Array();
	}

	public virtual DrawerProperties DrawerProperties
	{
		// Needs oDrawer, so it must come after a constructor call that set one.
		set { oDrawer.DrawerProperties = value; }
	}

	public virtual __Array ElementAlignment
	{
		// Passed to the drawer's Draw, so it must be set before the first Show.
		set { aElementAlignment = value; }
	}

	public virtual __Array Values
	{
		get { return aValues; }
	}

	public virtual DynamicGUIDrawer _GetDrawerFromArraySpec(int nDialogType, __Array aLabels, __Array aTypes, __Array aDefault, __Array aWidths, __Array aCharacterWidths)
	{
		Dimension oDim1 = null;
		GUIElement oGUIElement = null;
		uint nCount, nDefaults, nWidths, nCharacterWidths;
		FieldSpec oFieldSpec;
		DynamicGUIDrawer oDynamicGUIDrawer;

		__Array aRowGroup = new __Array();

		string cType = "";

		nCount = ALen(aLabels);
		nDefaults = ALen(aDefault);
		nWidths = ALen(aWidths);
		nCharacterWidths = ALen(aCharacterWidths);
		// Values is resized to one slot per label before validation, so it is replaced even when
		// this returns null.
		aValues = ArrayCreate(nCount);

		// Sanity checking: if there is a more serious error then
		// return from this function with a value of NULL. It is
		// the responsibility of the calling code to detect this
		// NULL value and handle the error accordingly.
		if (nCount != ALen(aTypes))
		{
			QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! number of labels and types must match.");
			return null;
		}
		if (nDefaults > nCount)
		{
			QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! default values must be empty or fewer elements than the lables.");
			return null;
		}
		if (nWidths > nCount)
		{
			QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! width values must be empty or fewer elements than the lables.");
			return null;
		}
		if (nCharacterWidths > nCount)
		{
			QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! Element character width values must be empty or fewer elements than the lables.");
			return null;
		}

		oDynamicGUIDrawer = new DynamicGUIDrawer();

		/* Run for each element in the arrays and turn it
		 * into the appropriate type of GUI element
		 */
		for (int nIndex = 1; nIndex <= nCount; nIndex++)
		{
			// Type codes are compared as given; only "L"/"l" are treated alike, while "d" and "D"
			// build different elements.
			cType = (string)aTypes[nIndex - 1];

			// If we have a non date type set default size
			if (cType != "D" && cType != "d")
			{
				// A width of 150 gives a 150x20 element; an empty or missing width gives null and
				// leaves sizing to the element.
				if (nWidths >= nIndex && !Empty(aWidths[nIndex - 1]))
				{
					oDim1 = new Dimension(aWidths[nIndex - 1], 20);
				}
				else
				{
					oDim1 = null;
				}
			}

			bool lFieldspecCreate = true;
			bool lSetDefaultValue = true;
			bool lUseAlignment = false;

			if (cType == "C" || cType == "PW")
			{
				if (cType == "C")
				{
					oGUIElement = new GUIElementText(oDim1);
				}
				else
				{
					oGUIElement = new GUIElementPassword(oDim1);
				}

				// The character width becomes the text field length, e.g. 30 allows 30 characters.
				if (nCharacterWidths >= nIndex)
				{
					oGUIElement.FieldSpec = new FieldSpec(new HyperLabel(new __Symbol("TEXTFIELD"), "", "", ""),
						"C", aCharacterWidths[nIndex - 1]);
				}
				lUseAlignment = true;
			}
			else if (cType == "l" || cType == "L")
			{
				oGUIElement = new GUIElementLogical(); // no size or fieldspec here!
			}
			else if (cType == "N")
			{
				if (nCharacterWidths >= nIndex)
				{
					// {10,3} gives length 10 with 3 decimals, a plain 8 gives length 8 with 2
					// decimals, and no entry gives 12 with 2.
					if (UsualType(aCharacterWidths[nIndex - 1]) == (uint)__UsualType.Array)
					{
						if (ALen((__Array)aCharacterWidths[nIndex - 1]) != 2)
						{
							QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! Array in aCharacterWidths[" + AsString(nIndex) + "] has to have 2 elements");
							return null;
						}
						oFieldSpec = new FieldSpec(new HyperLabel(String2Symbol("N-" + AsString(nIndex)), "", "", ""),
							"N", ((__Array)aCharacterWidths[nIndex - 1])[0], ((__Array)aCharacterWidths[nIndex - 1])[1]);
					}
					else if (UsualType(aCharacterWidths[nIndex - 1]) == (uint)__UsualType.Long)
					{
						oFieldSpec = new FieldSpec(new HyperLabel(String2Symbol("N-" + AsString(nIndex)), "", "", ""),
							"N", aCharacterWidths[nIndex - 1], 2);
					}
					else
					{
						QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! aCharacterWidths[" + AsString(nIndex) + "] has to be an array or an int");
						return null;
					}
				}
				else
				{
					oFieldSpec = new FieldSpec(new HyperLabel(String2Symbol("N-" + AsString(nIndex)), "", "", ""),
						"N", 12, 2);
				}
				oGUIElement = new GUIElementNumeric(__Usual._NIL, __Usual._NIL, oFieldSpec, oDim1);
			}
			else if (cType == "I")
			{
				if (Empty(oDim1))
				{
					// Integers get a 45x20 box when no width was given.
					oDim1 = new Dimension(45, 20);
				}
				oGUIElement = new GUIElementNumeric(9, 0, __Usual._NIL, oDim1, "");
			}
			else if (cType == "P")
			{
				oGUIElement = new GUIElementDateTimePicker();
			}
			else if (cType == "d")
			{
				// "d" shows its label as fixed text, so any size must be a {width,height} array.
				if (nWidths >= nIndex)
				{
					if (!Empty(aWidths[nIndex - 1]) && !IsArray(aWidths[nIndex - 1]))
					{
						QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! If size spesified for type 'd' or 'D' an array must be used");
						return null;
					}
					if (!Empty(aWidths[nIndex - 1]))
					{
						oDim1 = new Dimension(((__Array)aWidths[nIndex - 1])[0], ((__Array)aWidths[nIndex - 1])[1]);
					}
					else
					{
						oDim1 = null;
					}
				}
				else
				{
					oDim1 = null;
				}
				oGUIElement = new GUIElementFixedText(aLabels[nIndex - 1], oDim1);
				// the DynamicGUIDrawer:Add method wont experience the type as a
				// fresh new GUIElementFixedText, and thus it wont skip the label adding part
				lFieldspecCreate = false;
			}
			else if (cType == "CB")
			{
				// The default entry for "CB" is the list of combo items, which is why it is not
				// also set as a default value.
				if (nDefaults < nIndex || !IsArray(aDefault[nIndex - 1]))
				{
					QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error - default value to type 'CB' bust be given and be of type array");
					return null;
				}
				oGUIElement = new GUIElementComboBox(aDefault[nIndex - 1], 4, oDim1);
				lSetDefaultValue = false;
				lUseAlignment = true;
			}
			else if (cType == "D")
			{
				if (nWidths >= nIndex)
				{
					// For "D" a width entry must also be an array; it is passed to the multi-line
					// element together with 2.
					if (!Empty(aWidths[nIndex - 1]) && !IsArray(aWidths[nIndex - 1]))
					{
						QOut("DynamicGUIDialog:_GetDrawerFromArraySpec() :: Error! If size spesified for type 'd' or 'D' an array must be used");
						return null;
					}
					if (!Empty(aWidths))
					{
						oGUIElement = new GUIElementMultiLine(aWidths[nIndex - 1], 2);
					}
				}
				else
				{
					oGUIElement = new GUIElementMultiLine(__Usual._NIL, 2);
				}
			}
			else // unsupported type...
			{
				Library_XSharp.Functions.DebugOutput("ERROR: Type not supported");
				// Unsupported types add no element, so the drawer can hold fewer data elements
				// than there are labels.
				continue;
			}

			// Set default value if we should.
			if (lSetDefaultValue && nDefaults >= nIndex)
			{
				oGUIElement.DefaultVal = aDefault[nIndex - 1];
			}

			if (nDialogType == 1) // horizontal
			{
				// Only text, password and combo elements get the owner alignment, so they stretch
				// with the dialog.
				if (lUseAlignment)
				{
					oGUIElement.OwnerAlignment = ElementOwnerAlignment;
				}

				if (lFieldspecCreate)
				{
					// Each label and its element are added as one row; "d" is added alone because
					// its label is already its text.
					oDynamicGUIDrawer.Add(aLabels[nIndex - 1], oGUIElement);
				}
				else
				{
					oDynamicGUIDrawer.Add(oGUIElement);
				}
			}
			else // Two columns
			{
				if (lFieldspecCreate)
				{
					// Labels and elements collect in a single group, which is added as one row
					// after the loop.
					AAdd(aRowGroup, new GUIElementFixedText(aLabels[nIndex - 1]));
				}
				AAdd(aRowGroup, oGUIElement);
			}
		}

		if (nDialogType == 2) // Two columns
		{
			oDynamicGUIDrawer.Add(aRowGroup);
		}

		return oDynamicGUIDrawer;
	}

	public virtual __Usual CancelButton(params __Usual[] args)
	{
		// 0 tells the caller the dialog was cancelled.
		this.EndDialog(0);
		return __Usual._NIL;
	}

	public virtual void DrawControls(params __Usual[] args)
	{
		BoundingBox oBB;
		PushButton oPB;
		Control oControl;
		GUIElement oGUIElement;
		uint nGUIElementCount;
		int nBorderMargin = 15;

		if (Empty(oDrawer))
		{
			QOut("DynamicGUIDialog:Show() Drawer empty - unable to draw");
			return;
		}

		lControlsDrawn = true;

		// A fixed temporary size lets the frame-to-canvas difference be measured before the real
		// size is known.
		this.Size = new Dimension(100, 100); // Some better than just leaving it to the default...

		int nDiffWidth = this.Size.Width - this.CanvasArea.Width;
		int nDiffHeight = this.Size.Height - this.CanvasArea.Height;

		// Check if the dialog is large enough to show everything
		int nNewWidth = (int)Max(oDrawer.GetCalculatedWidth(this), 180);
		nNewWidth += 2 * nBorderMargin + nDiffWidth;

		this.Size = new Dimension(nNewWidth, this.Size.Height);

		// The bounding box that comes back sets both the button rows and the final height.
		oBB = oDrawer.Draw(this, new Point(nBorderMargin, this.CanvasArea.Top - nBorderMargin), DrawElementTypeGUIElement, aElementAlignment);
		aGUIElements = oDrawer.DataGUIElements;

		// Buttons are 80 wide and right-aligned: Cancel sits at the right, and OK is 100 to its
		// left. On a 280-wide canvas, Cancel is at 185 and OK at 85.
		int nButtonPosition = this.CanvasArea.Width - 80 - nBorderMargin;

		if (lShowCancelButton)
		{
			oPB = new PushButton(this, 2, new Point(nButtonPosition, oBB.Bottom - 20 - nBorderMargin), new Dimension(80, 20), "", CancelButtonStyle);
			oPB.HyperLabel = new HyperLabel(new __Symbol("CANCELBUTTON"), Language.GetLang("LANG_CANCEL"), "", "");
			oPB.OwnerAlignment = ButtonOwnerAlignment;
			oPB.Show();

			nButtonPosition -= 100;
		}

		this.oOKPB = new PushButton(this, 1, new Point(nButtonPosition, oBB.Bottom - 20 - nBorderMargin), new Dimension(80, 20), "", OKButtonStyle);
		oOKPB.HyperLabel = new HyperLabel(new __Symbol("OKBUTTON"), Language.GetLang("LANG_OK"), "", "");
		oOKPB.OwnerAlignment = ButtonOwnerAlignment;

		// OK is disabled in read-only mode, so no values can be collected.
		if (lReadOnly || !lDefaultEnableOkButton)
		{
			oOKPB.Disable();
		}

		oOKPB.Show();

		// Height is the drawn area plus both margins, 30 for the buttons, and the frame
		// difference.
		this.Size = new Dimension(nNewWidth, oBB.Height + 2 * nBorderMargin + 30 + nDiffHeight);

		// run through each element, set its read-only state and focus the first editable one
		nGUIElementCount = ALen(aGUIElements);
		// Every element gets the read-only state, but the loop stops at the first editable element
		// with a control, after focusing it.
		for (uint nGUIElement = 1; nGUIElement <= nGUIElementCount; nGUIElement++)
		{
			oGUIElement = (GUIElement)aGUIElements[(int)nGUIElement - 1];
			oGUIElement.SetReadOnly(lReadOnly);

			if (!oGUIElement.IsReadOnly)
			{
				oControl = oGUIElement.Control;
				if (!Empty(oControl))
				{
					oControl.SetFocus();
					break;	// Just focus the first element!
				}
			}
		}
	}

	/// <summary>
	/// Builds a new array in the order of the drawer's data elements and replaces Values, then ends
	/// the dialog with 1.
	/// </summary>
	public virtual __Usual OKButton(params __Usual[] args)
	{
		__Array aAllData;
		uint nGUIElementCount;

		aAllData = new __Array();
		nGUIElementCount = ALen(aGUIElements);
		for (uint nGUIElement = 1; nGUIElement <= nGUIElementCount; nGUIElement++)
		{
			GUIElement oGUIElement = (GUIElement)aGUIElements[(int)nGUIElement - 1];
			AAdd(aAllData, oGUIElement.Value);
		}

		aValues = aAllData;
		this.EndDialog(1);
		return __Usual._NIL;
	}

	/// <summary>
	/// Only takes effect if called before the first Show, because the controls are drawn once.
	/// </summary>
	public virtual void SetReadOnly(bool l)
	{
		lReadOnly = l;
	}

	public override __Usual Show(params __Usual[] args)
	{
		__Usual kShowState = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;

		if (!lControlsDrawn)
		{
			DrawControls();
		}

		// With no show state given, the dialog is shown modal.
		if (Empty(kShowState))
		{
			kShowState = ShowStateModal;
		}

		return base.Show(kShowState);
	}
}
