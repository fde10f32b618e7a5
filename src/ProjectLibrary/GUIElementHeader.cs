using VO;

public class GUIElementHeader : GUIElementFixedText
{
	/// <summary>A group's label drawn as a heading of the given size in the given font.</summary>
	public GUIElementHeader(string cText, Dimension oSize, Font oFont)
	{
		this.cText = cText;
		this.oSize = oSize;
		this.oSpesialFont = oFont;
		this.nMinTextHeight = 10;
	}

	/// <summary>
	/// Styles other than Header1 and Header2 keep no special font and draw with the plain
	/// fixed-text font.
	/// </summary>
	public GUIElementHeader(string cText, GUIElementHeaderStyle nStyle)
	{
		this.cText = cText;
		this.nMinTextHeight = 10;
		if (nStyle == GUIElementHeaderStyle.Header1)
		{
			this.oSpesialFont = new Font(1, 10);
			this.oSpesialFont.Italic = (XSharp.__Usual)true;
			this.oSpesialFont.Underline = (XSharp.__Usual)true;
			return;
		}
		if (nStyle == GUIElementHeaderStyle.Header2)
		{
			this.oSpesialFont = new Font(1, 8);
			this.oSpesialFont.Bold = (XSharp.__Usual)true;
		}
	}
}
