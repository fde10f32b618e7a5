/*
 * A picture window that reports a draw size to its owner and asks the owner to resize and move,
 * passing the position set through Position. The draw size keeps the current width and is 500 high
 * when images are present and 80 when there are none. The full-size view opens a separate image
 * window.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

using Torvoza.Galtenix.Classes;
using Languages;

public class FlatPictureWindow : PictureWindow
{
	protected Dimension oDrawSize;
	protected int nPosition;

	public virtual Dimension DrawSize
	{
		get { return oDrawSize; }
	}

	public virtual int Position
	{
		// This property is write-only. Set it before Load or _AddImages, because both pass it to
		// the owner's ResizeAndMove.
		set { nPosition = value; }
	}

	public override void _AddImages(params __Usual[] args)
	{
		__Usual aFiles = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

		base._AddImages(aFiles);
		if (!Empty(aImages))
		{
			oDrawSize = new Dimension(IVarGet(this.Size, "Width"), 500);
			// Adding images only resizes the owner when the image list is non-empty afterwards;
			// Load always resizes.
			Send(this.Owner, "ResizeAndMove", nPosition);
		}
	}

	public override bool Load(FieldDataManager oFieldDataManager, bool lForceReload)
	{
		bool lSuccess;

		lSuccess = base.Load(oFieldDataManager, lForceReload);
		if (!Empty(aImages))
		{
			oDrawSize = new Dimension(IVarGet(this.Size, "Width"), 500);
		}
		else
		{
			oDrawSize = new Dimension(IVarGet(this.Size, "Width"), 80);
		}
		Send(this.Owner, "ResizeAndMove", nPosition);

		return lSuccess;
	}

	public override void ShowImageFullSize(params __Usual[] args)
	{
		FabPaintLib oFabImage = oImgControl.Image;
		if (!Empty(oFabImage) && oFabImage.IsValid)
		{
			ImageWindow oImgWin = new ImageWindow(oProject.ShellWindow, oFabImage.Copy(0));
			// The caption adds the number of the selected image to the window's own caption.
			oImgWin.Caption = this.Caption + " [" + Language.GetLang("LANG_PICTURE") + " " + AsString(nSelectedImage) + "]";
			oImgWin.Show();
		}
	}
}
