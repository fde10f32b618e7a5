/*
 * A tab page that shows one two-line heading: a fixed label, then the room level's number and name
 * or the top item's name. DrawControls creates the heading once and sets DrawSize to the canvas
 * width and twice the line height of a 13-point font. Load writes into the heading, so
 * DrawControls must run first.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

using Torvoza.Galtenix.Classes;
using Library_XSharp;
using static Library_XSharp.Functions;
using Languages;

public class HeadingSubWindow : TabDialogPage
{
	public HeadingSubWindow(object oOwner, object xResourceID = null, object lModal = null) : base(oOwner, xResourceID, lModal)
	{
	}

	protected FixedText oHeading;

	protected Dimension oDrawSize;

	public virtual Dimension DrawSize
	{
		get { return oDrawSize; }
	}

	public override void DrawControls(params __Usual[] args)
	{
		Font oFont;
		Dimension oDimension;

		// This guard keeps repeated DrawControls calls from creating a second heading.
		if (!Empty(oHeading))
		{
			return;
		}

		oFont = new Font(13);
		oHeading = new FixedText(this, -1, new Point(), new Dimension(), "");
		oHeading.ControlFont = oFont;
		oHeading.OwnerAlignment = 10;
		oHeading.SetStyle(1, true);
		oHeading.Show();

		// A sample text is measured only for its line height. The heading has two lines, so the
		// height is doubled.
		oDimension = GetDisplayTextSize("dummytext", oFont);
		oDrawSize = new Dimension(IVarGet(this.CanvasArea, "Width"), oDimension.Height * 2);
	}

	public override bool Load(FieldDataManager oFieldDataManager, bool lForceReload)
	{
		DBItem oItem;
		RoomLevel oRoomLevel;
		string cText = "";

		oItem = oFieldDataManager.Item;
		// For any other item type cText stays empty, and only the label line carries text.
		if (IsInstanceOfUsual(oItem, "roomlevel"))
		{
			oRoomLevel = (RoomLevel)oItem;
			cText = oRoomLevel.FullNo + " - " + oRoomLevel.Name;
		}
		else if (IsInstanceOfUsual(oItem, "roomleveltopitem"))
		{
			cText = oItem.Name;
		}

		oHeading.TextValue = Language.GetLang("LANG_FUNCTION_PROGRAM") + "\r\n" + cText;

		// Load returns true whatever the item is.
		return true;
	}
}
