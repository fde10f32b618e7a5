/*
 * Presents a boolean field as a check box whose caption may come from the field's label, its own
 * fixed-text element or cBehindText. Child elements added with AddChild are disabled at once and
 * then follow the box: Click, Load, Enable, Clear and EnableDisableChildren enable them only while
 * it is checked and otherwise disable them. lOrgValue holds the loaded or default value that
 * HasChanged compares with the control. Draw must create the check box before the members that
 * cast oCon.
 */
using Torvoza.Galtenix.Classes;
using VO;

using VOWin32APILibrary;



public class GUIElementLogical : GUIElement
{
	/// <summary>GUIElementLogical(lUnderline, cToolTip): a check box.</summary>
	public GUIElementLogical(params XSharp.__Usual[] args)
	{
		XSharp.__Usual uUnderline = _Arg(args, 0);
		this.lUnderline = XSharp.RT.Functions.IsLogic(uUnderline) && (bool)uUnderline;
		_InitSizeAndToolTip(XSharp.__Usual._NIL, _Arg(args, 1));
		// The element starts with no children, and lHasChildren stays false until the first
		// AddChild.
		this.aChildren = new XSharp.__Array(new XSharp.__Usual[0]);
		this.cBehindText = "";
	}

	private XSharp.__Array aChildren;
	protected bool lHasChildren;
	protected bool lOrgValue;
	protected string cBehindText;
	protected bool lUnderline;
	protected GUIElementFixedText oGUIElementFixedText;
	public virtual XSharp.__Usual ChildrenElementsEnabledAndDisabled
	{
		get
		{
			return this.aChildren;
		}
	}
	public virtual GUIElementFixedText FixedText
	{
		set
		{
			this.oGUIElementFixedText = value;
		}
	}
	public override bool HasChanged
	{
		get
		{
			// The control's value is compared inexactly with the saved boolean; deletion or a
			// forced change always counts as changed.
			return this.lDeleted || this.lForceChanged || XSharp.__Usual.__InexactNotEquals(this.oCon.Value, this.lOrgValue);
		}
	}
	public override XSharp.__Usual Value
	{
		get
		{
			// An empty control value reads as false.
			if (!XSharp.RT.Functions.Empty(this.oCon.Value))
			{
				return this.oCon.Value;
			}
			return false;
		}
	}
	public override void _DoSetReadOnly(params XSharp.__Usual[] args)
	{
		// Read-only and editable modes each clear one of the two style values and set the other.
		if (this.lIsReadOnly)
		{
			this.oCon.SetStyle(3, false);
			this.oCon.SetStyle(2, true);
			return;
		}
		this.oCon.SetStyle(2, false);
		this.oCon.SetStyle(3, true);
	}
	public override void _SaveOrgValue(DynamicFieldData oFD)
	{
		this.lOrgValue = (bool)oFD.Value;
	}
	public virtual void AddChild(object oGUIElement)
	{
		XSharp.RT.Functions.AAdd(this.aChildren, oGUIElement);
		this.lHasChildren = true;
		// A new child stays disabled until the box is checked.
		XSharp.RT.Functions.__InternalSend(oGUIElement, "Disable");
	}
	public override void Clear(params XSharp.__Usual[] args)
	{
		_CheckBox checkBox = (_CheckBox)this.oCon;
		checkBox.Checked = (XSharp.__Usual)false;
		// Resetting lOrgValue to false together with the box makes the cleared state compare as
		// unchanged in HasChanged.
		this.lOrgValue = false;
		if (this.lHasChildren)
		{
			XSharp.RT.Functions.AEval(this.aChildren, new XSharp.Codeblock<XSharp.__Usual, XSharp.__Usual>((XSharp.__Usual elem) => XSharp.RT.Functions.__InternalSend(elem, "Disable"), " {|elem| elem:Disable()}"));
		}
		this.oCon = checkBox;
		this.ResetDefaultValues();
	}
	public override bool Click(Control oCon)
	{
		// A read-only box returns false without touching its children.
		if (this.IsReadOnly)
		{
			return false;
		}
		if (this.lHasChildren)
		{
			// Checking enables each child and applies its default value, then gives focus to the
			// first child; unchecking disables them all.
			if (((_CheckBox)this.oCon).Checked)
			{
				uint nCount = XSharp.RT.Functions.ALen(this.aChildren);
				uint nIndex = 1U;
				while (nIndex <= nCount)
				{
					GUIElement oChild = (GUIElement)XSharp.__Usual.ToObject(this.aChildren[(int)nIndex - 1]);
					oChild.Enable();
					oChild.SetDefaultVal();
					nIndex += 1U;
				}
				XSharp.RT.Functions.__InternalSend(this.aChildren[0], "SetFocus");
			}
			else
			{
				XSharp.RT.Functions.AEval(this.aChildren, new XSharp.Codeblock<XSharp.__Usual, XSharp.__Usual>((XSharp.__Usual elem) => XSharp.RT.Functions.__InternalSend(elem, "Disable"), " {|elem| elem:Disable()}"));
			}
		}
		return true;
	}
	public override void Disable(params XSharp.__Usual[] args)
	{
		if (this.lHasChildren)
		{
			XSharp.RT.Functions.AEval(this.aChildren, new XSharp.Codeblock<XSharp.__Usual, XSharp.__Usual>((XSharp.__Usual elem) => XSharp.RT.Functions.__InternalSend(elem, "Disable"), " {|elem| elem:Disable()}"));
		}
		base.Disable();
	}
	/// <summary>
	/// Disables the box and leaves its children's state as it is.
	/// </summary>
	public virtual void DisableSkipChildren()
	{
		base.Disable();
	}
	public override void Draw(Window oOwner, Point oPoint)
	{
		Font oSpesialFont;
		Point oCheckPoint;
		FixedText oFixedText = default(FixedText);
		string cCaption = "";
		this.lOrgValue = false;
		oCheckPoint = new Point(oPoint.X, oPoint.Y - 20);
		uint nLeftTextStyle = 32U;
		uint nLineStyle = 8192U;
		this.oSize = new Dimension(13, 20);
		Dimension oCheckSize = default(Dimension);
		bool lUseLabelControl = false;
		bool lCaptionRight = false;
		// The caption source is chosen in this order: a label with LabelShow 1 lends its own
		// control, and LabelShow 2 puts the label text to the right of the box. After those come
		// the element's own fixed text, then cBehindText; with none of these, a bare 13 by 20 box
		// is drawn.
		if (!XSharp.RT.Functions.Empty(base.Label) && !XSharp.RT.Functions.Empty(this.FieldCache) && this.FieldCache.LabelShow == 1L)
		{
			lUseLabelControl = true;
			oFixedText = (FixedText)base.Label.Control;
			cCaption = base.Label.FixedTextValue;
		}
		else
		{
			if (!XSharp.RT.Functions.Empty(base.Label) && !XSharp.RT.Functions.Empty(this.FieldCache) && this.FieldCache.LabelShow == 2L)
			{
				lCaptionRight = true;
				cCaption = base.Label.FixedTextValue;
				// The box is widened by the label's measured width, and the label is marked so
				// that its own Draw creates it without showing it.
				oCheckSize = new Dimension(base.Label.GetCalculatedSize(oOwner).Width + 13, 20);
				base.Label.UsedAsLogicalLabel = true;
			}
			else
			{
				if (!XSharp.RT.Functions.Empty(this.oGUIElementFixedText))
				{
					lUseLabelControl = true;
					oFixedText = (FixedText)this.oGUIElementFixedText.Control;
					cCaption = (string)oFixedText.TextValue;
					if (this.oGUIElementFixedText.CropToFixedWidth)
					{
						// A cropped fixed text gets a different line style and, when no tooltip is
						// set, its caption as the tooltip.
						nLineStyle = 49152U;
						if (XSharp.RT.Functions.Empty(this.cToolTipText))
						{
							this.cToolTipText = cCaption;
						}
					}
				}
				else
				{
					if (!XSharp.RT.Functions.Empty(this.cBehindText))
					{
						lCaptionRight = true;
						cCaption = this.cBehindText;
						// The width is the caption's text width plus 13 for the box plus 10; for
						// example, 60-wide text gives 83.
						this.oSize = new Dimension(this._TextWidth(oOwner, cCaption) + 13 + 10, 20);
						oCheckSize = this.oSize;
					}
				}
			}
		}
		if (lUseLabelControl)
		{
			// Borrowing a label needs its control to be drawn already; without one, the method
			// returns and no check box is made.
			if (XSharp.RT.Functions.Empty(oFixedText))
			{
				return;
			}
			int nHeight = (int)XSharp.RT.Functions.Max(20, XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oFixedText.Size), "Height"));
			oCheckPoint = new Point(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oFixedText.Origin), "X"), XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oFixedText.Origin), "Y"));
			// The box takes the label's place: it starts at the label's origin, reaches 13 past
			// oPoint.X and is at least 20 high. For example, a label at X 10 and oPoint.X 120 give
			// a width of 123, and the label itself is hidden.
			oCheckSize = new Dimension((XSharp.__Usual)oPoint.X - XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oFixedText.Origin), "X") + 13, nHeight);
			oFixedText.Hide();
		}
		else
		{
			if (lCaptionRight)
			{
				nLeftTextStyle = 0U;
			}
			else
			{
				oCheckSize = this.oSize;
			}
		}
		_CheckBox checkBox = new _CheckBox(oOwner, -1, oCheckPoint, oCheckSize, cCaption, 65539U | nLeftTextStyle | nLineStyle);
		checkBox.Background = oOwner.Background;
		if (this.lUnderline)
		{
			oSpesialFont = new Font(15);
			oSpesialFont.Underline = (XSharp.__Usual)true;
			checkBox.Font(oSpesialFont);
		}
		checkBox.ToolTipText = this.cToolTipText;
		this.oCon = checkBox;
		this.oCon.Show();
		this.PostDraw();
		// A non-empty default value becomes the saved original after drawing.
		if (!XSharp.RT.Functions.Empty(this.uDefaultVal))
		{
			this.lOrgValue = (bool)this.uDefaultVal;
		}
	}
	public override void Enable(params XSharp.__Usual[] args)
	{
		// Children are enabled only when the box is checked; an unchecked box leaves them as they
		// are.
		if (((_CheckBox)this.oCon).Checked && this.lHasChildren)
		{
			XSharp.RT.Functions.AEval(this.aChildren, new XSharp.Codeblock<XSharp.__Usual, XSharp.__Usual>((XSharp.__Usual elem) => XSharp.RT.Functions.__InternalSend(elem, "Enable"), " {|elem| elem:Enable()}"));
		}
		base.Enable();
	}
	public virtual void EnableDisableChildren(params XSharp.__Usual[] args)
	{
		_CheckBox checkBox = (_CheckBox)this.oCon;
		bool lEnableChildren = false;
		// Children are enabled only if the element is enabled and its box is checked; otherwise
		// all of them are disabled.
		if (this.lEnabled && checkBox.Checked)
		{
			lEnableChildren = true;
		}
		if (this.lHasChildren)
		{
			if (lEnableChildren)
			{
				XSharp.RT.Functions.AEval(this.aChildren, new XSharp.Codeblock<XSharp.__Usual, XSharp.__Usual>((XSharp.__Usual elem) => XSharp.RT.Functions.__InternalSend(elem, "Enable"), " {|elem| elem:Enable()}"));
				return;
			}
			XSharp.RT.Functions.AEval(this.aChildren, new XSharp.Codeblock<XSharp.__Usual, XSharp.__Usual>((XSharp.__Usual elem) => XSharp.RT.Functions.__InternalSend(elem, "Disable"), " {|elem| elem:Disable()}"));
		}
	}
	public override void Load(DynamicFieldData OFD)
	{
		_CheckBox checkBox = (_CheckBox)this.oCon;
		if ((bool)OFD.Value)
		{
			checkBox.Checked = (XSharp.__Usual)true;
		}
		this.lOrgValue = (bool)OFD.Value;
		// After the value is set, the children follow the resulting checked state.
		if (this.lHasChildren)
		{
			if (checkBox.Checked)
			{
				XSharp.RT.Functions.AEval(this.aChildren, new XSharp.Codeblock<XSharp.__Usual, XSharp.__Usual>((XSharp.__Usual elem) => XSharp.RT.Functions.__InternalSend(elem, "Enable"), " {|elem| elem:Enable()}"));
			}
			else
			{
				XSharp.RT.Functions.AEval(this.aChildren, new XSharp.Codeblock<XSharp.__Usual, XSharp.__Usual>((XSharp.__Usual elem) => XSharp.RT.Functions.__InternalSend(elem, "Disable"), " {|elem| elem:Disable()}"));
			}
		}
		this.oCon = checkBox;
		this.PostLoad(OFD);
	}
}
