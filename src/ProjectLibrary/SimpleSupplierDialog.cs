/*
 * Supplier form laid out by a dynamic drawer. Each labelled text element is bound through
 * oContainer to one supplier property. OK saves and closes with 1, and Cancel closes with 0;
 * SelectSupplierDialog reads that result. The name field's control is kept in oFirstControl so
 * SupplierDetailWindow can focus it.
 */
#pragma warning disable 1591
using XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using System.Runtime.InteropServices;
using Domain = Domain.DynGui;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;


public class SimpleSupplierDialog : DBItemDetailWindow
{
	/// <summary>
	/// The name field's control, known only after Draw; SupplierDetailWindow moves focus to it.
	/// </summary>
	protected internal VO.Control oFirstControl;

	public SimpleSupplierDialog()
	{
	}

	/// <summary>
	/// SimpleSupplierDialog(oOwner, oProject, oSupplier, lModal): the supplier's name, organisation
	/// number, business, address, country, e-mail, home page and note, bound to the supplier through
	/// the container, over OK and Cancel; the caller loads the supplier (Load).
	/// </summary>
	public SimpleSupplierDialog(object oOwner, Project oProject, Supplier oSupplier, bool lModal)
		: base(oOwner, oProject, lModal)
	{
		// Used as the left and top margin of the drawn form and the gap below it.
		const int nMargin = 15;
		// The container must exist before the binds below tie elements to properties.
		oContainer = new GUIElementDBItemContainer();
		var oDrawer = new DynamicGUIDrawer();
		// Kept in a variable, unlike the other elements, so its control can be taken after Draw.
		GUIElementText oGEName = new GUIElementText(new __Usual(new Dimension(250, 20)));
		// Each bind ties an element's TextValue to the supplier property of the given name.
		oDrawer.Add(Languages.Language.GetLang("LANG_NAME"), new __Usual(oContainer.bind(oGEName, new __Symbol("TextValue"), new __Symbol("Name"))));
		oDrawer.Add(Languages.Language.GetLang("LANG_ORG_NO"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(250, 20))), new __Symbol("TextValue"), new __Symbol("OrgNo"))));
		oDrawer.Add(Languages.Language.GetLang("LANG_BUSINESS"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(250, 20))), new __Symbol("TextValue"), new __Symbol("Business"))));
		oDrawer.Add(Languages.Language.GetLang("LANG_ADDRESS"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(250, 20))), new __Symbol("TextValue"), new __Symbol("Adress"))));
		oDrawer.Add(Languages.Language.GetLang("LANG_COUNTRY"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(250, 20))), new __Symbol("TextValue"), new __Symbol("Country"))));
		oDrawer.Add(Languages.Language.GetLang("LANG_EMAIL"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(250, 20))), new __Symbol("TextValue"), new __Symbol("Email"))));
		oDrawer.Add(Languages.Language.GetLang("LANG_HOMEPAGE"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(250, 20))), new __Symbol("TextValue"), new __Symbol("HomePage"))));
		// The note field is 60 high, where the others are 20.
		oDrawer.Add(Languages.Language.GetLang("LANG_NOTE"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(250, 60))), new __Symbol("TextValue"), new __Symbol("Note"))));
		// Set before Draw so that CanvasArea reflects the 420 by 360 size used for placing
		// elements and buttons.
		this.Size = new Dimension(420, 360);
		// Drawing starts margin-in from the left and margin below the canvas top; the returned box
		// is used to place the buttons.
		BoundingBox oBB = (BoundingBox)__Usual.ToObject(this.Draw(new __Usual(oDrawer), new __Usual(new Point(nMargin, this.CanvasArea.Top - nMargin)), 1, new __Usual(new __Array())));
		oFirstControl = oGEName.Control;
		// Buttons sit 30 plus the margin below the box bottom, e.g. a Bottom of 80 gives y 35.
		int nButtonY = oBB.Bottom - 30 - nMargin;
		// OK starts 190 and Cancel 100 from the right edge; each is 80 wide, leaving a gap of 10
		// between them and 20 after Cancel.
		var oOKButton = new PushButton(this, 1, new Point(this.CanvasArea.Width - 190, nButtonY), new Dimension(80, 24), Languages.Language.GetLang("LANG_OK"));
		oOKButton.HyperLabel = new HyperLabel(new __Symbol("OK"), Languages.Language.GetLang("LANG_OK"));
		var oCancelButton = new PushButton(this, 2, new Point(this.CanvasArea.Width - 100, nButtonY), new Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
		oCancelButton.HyperLabel = new HyperLabel(new __Symbol("Cancel"), Languages.Language.GetLang("LANG_CANCEL"));
	}

	[ClipperCallingConvention(new string[] { })]
		public virtual __Usual Cancel(params __Usual[] _) {
		this.EndDialog(0);
		
		return __Usual._NIL;
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual __Usual OK(params __Usual[] _) {
		// The form's values are saved before the dialog closes with 1.
		this.Save();
		this.EndDialog(1);
		
		return __Usual._NIL;
	}
}
