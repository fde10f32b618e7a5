/*
 * Provides a single-line edit element. Its size comes from the constructor argument or defaults to
 * 150 by 20. Draw creates the edit with auto horizontal scrolling and a tab stop, adds right
 * alignment when RightAlign was set beforehand, and removes the border. It then applies the field
 * spec when one exists and sets the tooltip.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

public class GUIElementText : GUIElementAbstractText
{
	/// <summary>GUIElementText(oDimension, cToolTip): a single-line edit.</summary>
	public GUIElementText(params __Usual[] args)
	{
		_InitSizeAndToolTip(_Arg(args, 0), _Arg(args, 1));
		if (oSize == null)
		{
			oSize = new Dimension(150, 20);
		}
	}

	private const uint ES_RIGHT = 0x0002u;
	private const uint ES_AUTOHSCROLL = 0x0080u;
	private const uint WS_TABSTOP = 0x00010000u;
	private const uint WS_BORDER = 0x00800000u;

	protected bool lRightAlign;

	public virtual bool RightAlign
	{
		set
		{
			this.lRightAlign = value;
		}
	}

	public override void Draw(Window oOwner, Point oPoint)
	{
		uint nStyle;
		nStyle = ES_AUTOHSCROLL | WS_TABSTOP;

		if (this.lRightAlign)
		{
			nStyle = nStyle | ES_RIGHT;
		}

		// The edit's top sits at oPoint.Y, and the control extends down by its height.
		oCon = new SingleLineEdit(oOwner, -1, new Point(oPoint.X, oPoint.Y - oSize.Height), oSize, nStyle);
		oCon.SetStyle(WS_BORDER, false);
		if (!Empty(oFieldSpec))
		{
			oCon.FieldSpec = oFieldSpec;
		}

		oCon.ToolTipText = cToolTipText;
		oCon.Show();

		PostDraw();
	}
}
