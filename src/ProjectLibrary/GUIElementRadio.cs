/*
 * Builds a group of radio buttons from aRadio, where each entry is either a plain string, used as
 * both label and value, or an array holding a label and then a value. CalculateSize estimates the
 * width before drawing, and Draw creates the buttons, an optional push button that clears the
 * choice, and the group control around them. Types 1 and 2 stack the radios vertically, and type 3
 * lays them out in a row. After Draw, oCon holds the group, so Value, Clear, Click,
 * ContainsControl, Disable and Load need Draw to have run first.
 */
using System;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

public class GUIElementRadio : GUIElement
{
	/// <summary>
	/// GUIElementRadio(aRadio, cGroupLabel, lDeselect, cButtonLabel, nType, cToolTip): one radio
	/// button per choice; with lDeselect a button labelled cButtonLabel clears the choice.
	/// </summary>
	public GUIElementRadio(params __Usual[] args)
	{
		__Usual uRadio = _Arg(args, 0);
		__Usual uGroupLabel = _Arg(args, 1);
		__Usual uDeselect = _Arg(args, 2);
		__Usual uButtonLabel = _Arg(args, 3);
		__Usual uType = _Arg(args, 4);
		// Missing or wrongly typed arguments fall back to defaults: an empty choice list, empty
		// labels, no clear button, and type 1.
		this.aRadio = IsArray(uRadio) ? (__Array)uRadio : new __Array(new __Usual[0]);
		this.cGroupLabel = IsString(uGroupLabel) ? (string)uGroupLabel : "";
		this.lDeselect = IsLogic(uDeselect) && (bool)uDeselect;
		this.cButtonLabel = IsString(uButtonLabel) ? (string)uButtonLabel : "";
		this.nType = IsNumeric(uType) ? (int)uType : 1;
		this.nRadioWidth = 20;
		this.nButtonPadding = 5;
		this.nButtonTextPadding = 6;
		_InitSizeAndToolTip(__Usual._NIL, _Arg(args, 5));
	}

	private const int WS_TABSTOP = 0x00010000;
	private const int WS_CLIPSIBLINGS = 0x04000000;
	private const int WS_EX_TRANSPARENT = 0x00000020;

	protected PushButton oRemoveSelectedButton;
	protected int nType;
	protected __Array aRadio;
	protected string cGroupLabel;
	protected string cButtonLabel;
	protected bool lDeselect;
	protected int nRadioWidth;
	protected int nButtonPadding;
	protected int nButtonTextPadding;

	public override bool HasChanged
	{
		get
		{
			if (lDeleted || lForceChanged)
			{
				return true;
			}
			// Unless the element is deleted or forced as changed, it counts as changed when the
			// string form of Value differs from cOrgValue.
			return !Library_XSharp.Functions.StrEqualsNulls(AsString(this.Value), this.cOrgValue);
		}
	}

	public override int ElementHeight
	{
		get
		{
			return this.nHeight;
		}
	}

	public virtual Dimension GetDimension
	{
		get
		{
			return (Dimension)__Usual.ToObject(this.oCon.Size);
		}
	}

	public virtual string RadioGroupLabel
	{
		get
		{
			return this.cGroupLabel;
		}
	}

	public virtual int Type
	{
		get
		{
			return this.nType;
		}
	}

	public override __Usual Value
	{
		get
		{
			// An empty control value is reported as "", so an unset group and a cleared group read
			// the same.
			return Empty(this.oCon.Value) ? "" : AsString(this.oCon.Value);
		}
	}

	public override void _DoSetReadOnly(params __Usual[] args)
	{
		// Only while enabled, the clear button follows the read-only state. The radios stay
		// active, and Click undoes their changes instead.
		if (lEnabled)
		{
			if (lIsReadOnly)
			{
				if (!Empty(this.oRemoveSelectedButton))
				{
					this.oRemoveSelectedButton.Disable();
				}
			}
			else
			{
				if (!Empty(this.oRemoveSelectedButton))
				{
					this.oRemoveSelectedButton.Enable();
				}
			}
		}
	}

	public virtual void CalculateSize(Window oWin)
	{
		int n, nRadioLen, nWidth;
		string cRadio;

		nWidth = 0;
		nRadioLen = 0;
		if (this.nType == 1)
		{
			// Only type 1 reserves 16 extra units, matching the inset that Draw gives its radios.
			nRadioLen = 16;
		}
		n = (int)ALen(this.aRadio);
		// Determine max width
		nWidth = 0;
		for (int i = 1; i <= n; i++)
		{
			if (IsArray(aRadio[i - 1]))
			{
				cRadio = (string)((IIndexer)aRadio[i - 1])[0];
			}
			else
			{
				cRadio = (string)aRadio[i - 1];
			}
			int nWidthTmp;
			// For example, with type 1 and labels 40 and 60 wide, the entries measure 60 and 80,
			// so the width is 80 unless the group label is wider, and the total is 96. With type 3
			// the entries are summed to 140, and no inset is added.
			nWidthTmp = _TextWidth(oWin, cRadio) + nRadioWidth;
			if (this.nType == 3)
			{
				nWidth += nWidthTmp;
			}
			else
			{
				nWidth = Math.Max(nWidth, nWidthTmp);
			}
		}
		if (this.nType != 3)
		{
			nWidth = Math.Max(nWidth, _TextWidth(oWin, this.cGroupLabel));
		}
		if (lDeselect)
		{
			int nLen;
			nLen = _TextWidth(oWin, cButtonLabel) + 2 * this.nButtonTextPadding;
			nWidth = Math.Max(nWidth, nLen);
		}
		this.oSize = new Dimension(nRadioLen + nWidth, this.nHeight);
	}

	public override void Clear(params __Usual[] args)
	{
		this.oCon.Value = "";
		this.ResetDefaultValues();
	}

	public override bool Click(Control oCon)
	{
		if ((object)oCon == (object)this.oRemoveSelectedButton)
		{
			// Clicking the clear button only empties the value and reports the click as handled.
			this.oCon.Value = "";
			this.oCon.Value = "";
			return true;
		}
		if (!this.lIsReadOnly && this.lEnabled)
		{
			return true;
		}
		// When the element is read-only or disabled, the click is undone by restoring cOrgValue,
		// and false is returned.
		this.oCon.Value = this.cOrgValue;
		return false;
	}

	public override bool ContainsControl(Control oCon)
	{
		if (lDeselect && (object)oCon == (object)oRemoveSelectedButton)
		{
			return true;
		}

		int n;
		_RadioButtonGroup oGroup;
		oGroup = (_RadioButtonGroup)(object)this.oCon;
		n = (int)ALen(this.aRadio);
		for (int i = 1; i <= n; i++)
		{
			// The group's Button indices run from 1 to the number of entries.
			if (new __Usual(oCon) == oGroup.Button(i))
			{
				return true;
			}
		}
		return false;
	}

	public override void Disable(params __Usual[] args)
	{
		this.oCon.Disable();
		if (!Empty(this.oRemoveSelectedButton))
		{
			this.oRemoveSelectedButton.Disable();
		}
		this.lEnabled = false;
	}

	public override void Draw(Window oOwner, Point oPoint)
	{
		int nX, nY, nWidth, nRadioPosX, nCntRad;
		_RadioButton oRadio;
		_RadioButtonGroup oGroup;
		__Array aGroupRangeInfo;
		string cRadio;
		__Usual uRadioValue;

		nX = oPoint.X;
		nY = oPoint.Y;
		nWidth = 0;
		nRadioPosX = 0;
		if (this.nType == 1)
		{
			// Type 1 shifts the radios right by 8 and starts them lower, inside the group frame.
			nX += 8;
			nY -= 7 + Math.Max(8, 8);
			nRadioPosX = 16;
		}
		nCntRad = (int)ALen(this.aRadio);
		aGroupRangeInfo = ArrayCreate((uint)nCntRad);
		for (int i = 1; i <= nCntRad; i++)
		{
			if (IsArray(aRadio[i - 1]))
			{
				cRadio = (string)((IIndexer)aRadio[i - 1])[0];
				uRadioValue = ((IIndexer)aRadio[i - 1])[1];
			}
			else
			{
				cRadio = (string)aRadio[i - 1];
				uRadioValue = aRadio[i - 1];
			}
			int nLabelSize;
			nLabelSize = _TextWidth(oOwner, cRadio) + nRadioWidth;
			// Each radio fills the 20-unit band below nY and is sized to its label plus room for
			// the radio circle.
			oRadio = new _RadioButton(oOwner, -1, new Point(nX, nY - 20), new Dimension(nLabelSize, 20), cRadio);
			oRadio.Background = oOwner.Background;
			oRadio.SetStyle(WS_CLIPSIBLINGS);
			oRadio.OwnerAlignment = this.OwnerAlignment;
			// Each pair of radio control and value is collected so FillUsing can bind the values
			// to the group.
			aGroupRangeInfo[i - 1] = ArrayCreate(2u);
			((IIndexer)aGroupRangeInfo[i - 1])[0] = oRadio;
			((IIndexer)aGroupRangeInfo[i - 1])[1] = uRadioValue;

			if (this.nType != 3)
			{
				nY -= 20;
			}
			else
			{
				// In row layout, X advances by each radio's actual width, and the running width is
				// measured from oPoint.X.
				nX = (int)(nX + IVarGet(__Usual.ToObject(oRadio.Size), "Width"));
			}
			if (this.nType != 3)
			{
				nWidth = Math.Max(nWidth, nLabelSize);
			}
			else
			{
				nWidth = Math.Max(nWidth, nX - oPoint.X);
			}
		}
		nWidth = Math.Max(nWidth, _TextWidth(oOwner, this.cGroupLabel));
		if (lDeselect)
		{
			nY -= nButtonPadding;
			int nLen;
			nLen = _TextWidth(oOwner, cButtonLabel) + 2 * this.nButtonTextPadding;
			nWidth = Math.Max(nWidth, nLen);
			// Centred on the start X + nWidth/2. In row layout nX has already moved past the last radio,
			// so oPoint.X is used.
			oRemoveSelectedButton = new PushButton(oOwner, -1, new Point((this.nType == 3 ? oPoint.X : nX) + nWidth / 2 - nLen / 2, nY - 20), new Dimension(nLen, 20), cButtonLabel, WS_TABSTOP);
			oRemoveSelectedButton.Show();
		}
		this.oSize = new Dimension(nRadioPosX + nWidth, nHeight);
		// The group is created last so that its size can cover all the radios and the clear button
		// that were measured above.
		oGroup = new _RadioButtonGroup(oOwner, -1, new Point(oPoint.X, oPoint.Y - nHeight), oSize, this.cGroupLabel);
		oGroup.FillUsing(aGroupRangeInfo);
		oGroup.SetExStyle(WS_EX_TRANSPARENT, true);
		oGroup.SetStyle(WS_CLIPSIBLINGS | WS_TABSTOP);
		this.oCon = oGroup;
		this.oCon.ToolTipText = cToolTipText;
		this.oCon.Show();
		if (this.nType == 2 || this.nType == 3)
		{
			// Types 2 and 3 shrink the group control to zero size after showing it. The radios are
			// separate controls and keep their own sizes.
			this.oCon.Size = new Dimension(0, 0);
		}
		this.PostDraw();
	}

	public override void Enable(params __Usual[] args)
	{
		if (!Empty(this.oRemoveSelectedButton))
		{
			this.oRemoveSelectedButton.Enable();
		}
		base.Enable();
	}

	public override void Load(DynamicFieldData OFD)
	{
		// Load sets the value before PostLoad runs.
		this.oCon.Value = OFD.Value;
		this.PostLoad(OFD);
	}
}
