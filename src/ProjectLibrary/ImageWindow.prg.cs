using Torvoza.Galtenix.Classes;

/// <summary>
/// The ImageWindow Component.<br/>
/// </summary>
public class ImageWindow : FixedSplitWindow
{
	/// <summary>
	/// Holds image and control references only; nothing else here.
	/// </summary>
	protected FabPaintLib oImg;
	protected FabPaintLibCtrl oC;

	/// <summary>
	/// ImageWindow(oOwner, oImage): shows the picture at its full size in a picture control that
	/// fills the window.
	/// </summary>
	public ImageWindow(object oOwner, object oImage)
		: base(oOwner is XSharp.__Usual uOwner ? XSharp.__Usual.ToObject(uOwner) : oOwner)
	{
		oImg = (FabPaintLib)(oImage is XSharp.__Usual uImage ? XSharp.__Usual.ToObject(uImage) : oImage);
		oC = new FabPaintLibCtrl(this, -1, new VO.Point(0, 0), new VO.Dimension(oImg.Width, oImg.Height));
		oC.Image = oImg;
		oC.Show();
	}
}
