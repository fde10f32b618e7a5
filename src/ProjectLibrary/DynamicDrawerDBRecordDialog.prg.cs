/*
 * Builds a modal dialog that draws a drawer's GUI elements, hands the record to the container and
 * adds either a Close button or Cancel and OK buttons. The constructor sizes the window in two
 * passes: first the width, so the elements have room when drawn, then the height from the drawn
 * bounding box. The button handlers end the dialog with 0 or 1. OK saves through the container,
 * and if the save fails DBRecord then returns null. Show moves focus to the first editable element
 * before the window appears.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Domain.DynGui;
using static Library_XSharp.Functions;

public class DynamicDrawerDBRecordDialog : DialogWindow
{
	/// <summary>
	/// DynamicDrawerDBRecordDialog(oOwner, oDrawer, oContainer, oItem, cCaption, aElementAlignment,
	/// lOnlyRead): a dialog that draws the drawer's elements, fills them from the record through the
	/// container and has OK and Cancel (read-only: Close). OK saves the record through the container.
	/// </summary>
	public DynamicDrawerDBRecordDialog(object oOwner, DynamicGUIDrawer oDrawer, GUIElementDBItemContainer oContainer, DBRecord oItem, string cCaption, __Array aElementAlignment = null, bool lOnlyRead = false)
		: base(oOwner, "IDD_DEFDLG", true)
	{
		const int nBorderMargin = 15;
		this.oDrawer = oDrawer;
		this.oContainer = oContainer;
		this.oItem = oItem;
		this.lOnlyRead = lOnlyRead;
		this.Caption = cCaption ?? "";
		// With no drawer the dialog keeps only its fields and caption, and gets no layout and no
		// buttons; Show later returns without showing it.
		if (oDrawer == null)
		{
			return;
		}
		// A known 100x100 size lets the code measure the frame: window size minus canvas size. For
		// example, a canvas 84 wide gives nDiffWidth 16.
		this.Size = new Dimension(100, 100);
		int nDiffWidth = this.Size.Width - this.CanvasArea.Width;
		int nDiffHeight = this.Size.Height - this.CanvasArea.Height;
		// The width is at least 180 plus both margins plus the frame. A calculated width of 150
		// with a frame of 16 gives 180 + 30 + 16 = 226.
		int nWidth = (int)Max(oDrawer.GetCalculatedWidth(this), 180) + 2 * nBorderMargin + nDiffWidth;
		this.Size = new Dimension(nWidth, this.Size.Height);
		// Drawing starts one margin below the canvas top. Larger Y is higher up, so the buttons
		// below use oBB.Bottom minus an offset.
		BoundingBox oBB = oDrawer.Draw(this, new Point(nBorderMargin, this.CanvasArea.Top - nBorderMargin), 1, aElementAlignment ?? new __Array());
		if (oContainer != null)
		{
			// This runs after Draw, so the drawn elements exist when the container receives the
			// record.
			oContainer.Item = oItem;
		}
		// The buttons are 80 wide and right-aligned one margin from the canvas edge, and sit below
		// the drawn block.
		int nButtonX = this.CanvasArea.Width - 80 - nBorderMargin;
		int nButtonY = oBB.Bottom - 20 - nBorderMargin;
		if (lOnlyRead)
		{
			oCloseButton = new PushButton(this, 2, new Point(nButtonX, nButtonY), new Dimension(80, 20));
			// The HyperLabel name decides which handler method the button's click reaches, here
			// CloseButton.
			oCloseButton.HyperLabel = new HyperLabel(new __Symbol("CLOSEBUTTON"), Languages.Language.GetLang("LANG_CLOSE"), "", "");
			oCloseButton.Show();
			// Every data element is made read-only, so Show finds no element to focus.
			for (uint nI = 1; nI <= ALen(oDrawer.DataGUIElements); nI++)
			{
				((GUIElement)__Usual.ToObject(oDrawer.DataGUIElements[(int)nI - 1])).SetReadOnly(true);
			}
		}
		else
		{
			PushButton oCancel = new PushButton(this, 2, new Point(nButtonX, nButtonY), new Dimension(80, 20));
			oCancel.HyperLabel = new HyperLabel(new __Symbol("CANCELBUTTON"), Languages.Language.GetLang("LANG_CANCEL"), "", "");
			oCancel.Show();
			// OK sits 100 left of Cancel, which leaves a 20-pixel gap between the 80-wide buttons.
			oOKButton = new PushButton(this, 1, new Point(nButtonX - 100, nButtonY), new Dimension(80, 20));
			oOKButton.HyperLabel = new HyperLabel(new __Symbol("OKBUTTON"), Languages.Language.GetLang("LANG_OK"), "", "");
			oOKButton.Show();
		}
		// The final height is the drawing's height, two margins, 30 for the button row and the
		// frame height.
		this.Size = new Dimension(nWidth, oBB.Height + 2 * nBorderMargin + 30 + nDiffHeight);
	}

	protected DynamicGUIDrawer oDrawer;
	protected GUIElementDBItemContainer oContainer;
	protected DBRecord oItem;
	protected bool lOnlyRead;

	protected PushButton oOKButton;
	protected PushButton oCloseButton;

	public virtual DBRecord DBRecord
	{
		get { return oItem; }
	}

	public virtual __Usual CancelButton(params __Usual[] args)
	{
		this.EndDialog(0);
		return __Usual._NIL;
	}

	public virtual __Usual CloseButton(params __Usual[] args)
	{
		this.EndDialog(0);
		return __Usual._NIL;
	}

	public virtual __Usual OKButton(params __Usual[] args)
	{
		// Even a failed save ends the dialog with 1, so callers must check DBRecord for null
		// rather than rely on the result.
		if (!oContainer.Save())
		{
			oItem = null;
		}
		this.EndDialog(1);
		return __Usual._NIL;
	}

	public override __Usual Show(params __Usual[] args)
	{
		// If no show state is passed, 3 is used.
		__Usual kShowState = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

		if (IsNil(kShowState)) kShowState = 3;

		if (Empty(oDrawer))
		{
			DebugOutput("DynamicDrawerDBRecordDialog:Show() Drawer empty - unable to draw");
			return __Usual._NIL;
		}

		uint nI, nMax = ALen(oDrawer.DataGUIElements);
		// The loop stops at the first element that is not read-only and has a control. If none
		// qualifies, focus is left as it is.
		for (nI = 1; nI <= nMax; nI++)
		{
			GUIElement oDataElement = (GUIElement)__Usual.ToObject(oDrawer.DataGUIElements[(int)nI - 1]);
			if (!oDataElement.IsReadOnly)
			{
				Control oControl = oDataElement.Control;
				if (!Empty(oControl))
				{
					oControl.SetFocus();
					break;
				}
			}
		}

		return base.Show(kShowState);
	}
}
