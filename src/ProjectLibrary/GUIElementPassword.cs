/*
 * Reuses the text element's constructor and overrides only Draw. Draw creates a plain single-line
 * edit of the stored size, raised by its height, and clears one style bit.
 */
using VO;
using Library_XSharp;
using VOWin32APILibrary;

public class GUIElementPassword : GUIElementText
{
	/// <summary>GUIElementPassword(oDimension): a single-line edit that hides what is typed.</summary>
	public GUIElementPassword(params XSharp.__Usual[] args) : base(args)
	{
	}

	public override void Draw(Window oOwner, Point oPoint)
	{
		this.oCon = new VO.SingleLineEdit(oOwner, -1, new Point(oPoint.X, oPoint.Y - this.oSize.Height), this.oSize, 65696);
		this.oCon.SetStyle(8388608, false);
		this.oCon.ToolTipText = this.cToolTipText;
		this.oCon.Show();
		this.PostDraw();
	}
}
