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
}
