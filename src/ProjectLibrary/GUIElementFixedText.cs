/*
 * Draws a static text label and sizes it from the text and font when no size was given.
 * CalculateSize fixes oSize, either to the natural text extent or to a fixed width that wraps or
 * crops the text, and Draw creates the control from that size. The element never reports changes
 * and ignores read-only and clear.
 */
using VO;

using Library_XSharp;

using VOWin32APILibrary;

public class GUIElementFixedText : GUIElementAbstractText
{
	/// <summary>GUIElementFixedText(cText, oDimension, cToolTip, lBold); without a size it is measured when drawn.</summary>
	public GUIElementFixedText(params XSharp.__Usual[] args)
	{
		XSharp.__Usual uText = _Arg(args, 0);
		this.cText = XSharp.RT.Functions.IsString(uText) ? (string)uText : "";
		_InitSizeAndToolTip(_Arg(args, 1), _Arg(args, 2));
		XSharp.__Usual uBold = _Arg(args, 3);
		this.lBold = XSharp.RT.Functions.IsLogic(uBold) && (bool)uBold;
	}

	protected string cText;
	protected bool lBold;
	protected bool lUnderline;
	protected Font oSpesialFont;
	protected int nMinTextHeight;
	public virtual bool Bold
	{
		set
		{
			this.lBold = value;
		}
	}
	public virtual string FixedTextValue
	{
		get
		{
			return this.cText;
		}
	}
	public override bool HasChanged
	{
		get
		{
			return false;
		}
	}
	public virtual bool CropToFixedWidth
	{
		get;
		set;
	}

	public virtual bool UsedAsLogicalLabel
	{
		get;
		set;
	}
	public override void _MarkElement(Infrastructure.DynGUI.MarkType nType)
	{
	}
	public virtual void CalculateSize(Window oWin, int nFixedWidth)
	{
		// An existing size is kept unless a fixed width is requested, so a call with width 0 on a
		// sized element does nothing.
		if (!XSharp.RT.Functions.Empty(this.oSize) && XSharp.RT.Functions.Empty(nFixedWidth))
		{
			return;
		}
		int nTextWidth;
		int nHeight;
		int nLineHeight;
		if (XSharp.RT.Functions.Empty(this.oSpesialFont))
		{
			nTextWidth = this._TextWidth(oWin, this.cText);
			nLineHeight = (int)XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oWin.SizeText(this.cText)), "Height");
		}
		else
		{
			Dimension displayTextSize = Library_XSharp.Functions.GetDisplayTextSize(this.cText, this.oSpesialFont);
			nTextWidth = displayTextSize.Width;
			nLineHeight = displayTextSize.Height;
		}
		XSharp.__Usual uLineBreaks = (XSharp.__Usual)XSharp.Core.Functions.Occurs("\r\n", this.cText);
		// With line breaks, the height is one line per break plus one; for example, two CRLF pairs
		// and a line height of 16 give 48. Otherwise the height is a single line, raised to
		// nMinTextHeight.
		if (uLineBreaks > 0)
		{
			nHeight = (int)((XSharp.__Usual)nLineHeight * (uLineBreaks + 1));
		}
		else
		{
			nHeight = (int)XSharp.RT.Functions.Max(nLineHeight, this.nMinTextHeight);
		}
		if (!XSharp.RT.Functions.Empty(nFixedWidth) && (nTextWidth > nFixedWidth || this.CropToFixedWidth))
		{
			// Cropping keeps the fixed width and the line-count height and, if no tooltip was set,
			// shows the full text as the tooltip.
			if (this.CropToFixedWidth)
			{
				if (XSharp.RT.Functions.Empty(this.cToolTipText))
				{
					this.cToolTipText = this.cText;
				}
				this.oSize = new Dimension(nFixedWidth, nHeight);
				return;
			}
			// Wrapping counts the lines the text needs at that width; for example, 250 wide in 100
			// gives ceil(2.5) = 3 lines, times the line height.
			this.oSize = new Dimension(nFixedWidth, XSharp.RT.Functions.Ceil((XSharp.__Usual)((float)nTextWidth / (float)nFixedWidth)) * nLineHeight);
			return;
		}
		else
		{
			this.oSize = new Dimension(nTextWidth, nHeight);
		}
	}
	public virtual Dimension GetCalculatedSize(Window oWin)
	{
		if (XSharp.RT.Functions.Empty(this.oSize))
		{
			this.CalculateSize(oWin, 0);
		}
		return this.oSize;
	}
	public override void Clear(params XSharp.__Usual[] args)
	{
	}
	public override void Disable(params XSharp.__Usual[] args)
	{
		this.oCon.Disable();
		this.lEnabled = false;
	}
	public override void _DoSetReadOnly(params XSharp.__Usual[] args)
	{
	}
	public override void Draw(Window oOwner, Point oPoint)
	{
		// The control's origin is raised by its height, so a size must exist first.
		if (XSharp.RT.Functions.Empty(this.oSize))
		{
			this.CalculateSize(oOwner, 0);
		}
		_DisableEnableFixedText disableEnableFixedText = new _DisableEnableFixedText(oOwner, -1, new Point(oPoint.X, oPoint.Y - this.oSize.Height), this.oSize, Library_XSharp.Functions.EscapeAmpersand(this.cText));
		disableEnableFixedText.Font(oOwner.Font);
		disableEnableFixedText.ToolTipText = this.cToolTipText;
		disableEnableFixedText.SetStyle(256, true);
		if (this.CropToFixedWidth)
		{
			disableEnableFixedText.SetDrawStyle(98336, true);
		}
		if (this.lBold || this.lUnderline || !XSharp.RT.Functions.Empty(this.oSpesialFont))
		{
			Font font;
			if (XSharp.RT.Functions.Empty(this.oSpesialFont))
			{
				// Bold or underline without a special font uses a new Font(15); with a special
				// font, that same Font instance gets the bold and underline flags.
				font = new Font(15);
			}
			else
			{
				font = this.oSpesialFont;
			}
			if (this.lBold)
			{
				font.Bold = (XSharp.__Usual)true;
			}
			if (this.lUnderline)
			{
				font.Underline = (XSharp.__Usual)true;
			}
			disableEnableFixedText.Font((XSharp.__Usual)font);
		}
		this.oCon = disableEnableFixedText;
		this.oCon.Background = oOwner.Background;
		// A label whose caption is drawn by a check box is created but not shown.
		if (!this.UsedAsLogicalLabel)
		{
			this.oCon.Show();
		}
		this.PostDraw();
	}
}
