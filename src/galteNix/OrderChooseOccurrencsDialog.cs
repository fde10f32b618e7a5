/*
 * A modal dialog in which the user picks which occurrences of an order to add. It shows an owner
 * combobox, an article list (OrderChooseAOWin), a room occurrence list (OrderChooseOIRWin), and OK
 * and Cancel buttons. Both lists are owned by the dialog, so the article list's change messages
 * arrive at AggregatedOccurrenceChanged, which reloads the room list. Changing the owner sets
 * RestrictToOwner on the order and forces the article list to reload. After Show returns, the
 * caller checks Result and reads Occurrences.
 */
using Library_XSharp;
using XSharp;
using Torvoza.Galtenix.Classes;
using Domain;
using Occurrence = Torvoza.Galtenix.Classes.Occurrence;
using Languages;

public class OrderChooseOccurrencsDialog : VO.DialogWindow {

	protected Project oProject;
	protected OrderChooseAOWin oArticleWin;
	protected OrderChooseOIRWin oOccurrenceWin;
	protected Order oOrder;
	protected OKCancelButtonDrawer oBD;
	protected GUIElementComboBox oGEOwner;

	/// <summary>
	/// OrderChooseOccurrencsDialog(oOwner, oProject, oOrder): the owner restriction above the order's
	/// occurrences to include as a checkbox list over the room occurrences of the selected one, over
	/// OK and Cancel; OK hands the rows on as Occurrences.
	/// </summary>
	public OrderChooseOccurrencsDialog(__Usual oOwner, __Usual oProject, __Usual oOrder)
		: base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
	{
		DynamicGUIDrawer oDrawer;

		this.oProject = (Project)__Usual.ToObject(oProject);
		this.oOrder = (Order)__Usual.ToObject(oOrder);
		Size = new VO.Dimension(600, 500);
		oDrawer = new DynamicGUIDrawer();
		oGEOwner = TenderChooseOccurrencsDialog.NewOwnerComboBox(this.oProject);
		oDrawer.Add(Language.GetLang("LANG_OWNER") + ":", oGEOwner);
		oDrawer.Draw(this, new VO.Point(5, XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.CanvasArea), "Top") - 10));
		// The default value is set only after the drawer has placed the combobox on the dialog.
		oGEOwner.SetDefaultVal();

		// The article list is loaded before it is shown; the room list is filled only through
		// AggregatedOccurrenceChanged.
		oArticleWin = new OrderChooseAOWin(new __Usual(this), oProject, null);
		oOccurrenceWin = new OrderChooseOIRWin(new __Usual(this), oProject, null);
		oArticleWin.Load(this.oOrder, false);
		oArticleWin.Show();
		oOccurrenceWin.Show();
		oBD = new OKCancelButtonDrawer(this);
	}

	public virtual __Array Occurrences {
		get {
			return oArticleWin.Items;
		}
	}

	public virtual void AggregatedOccurrenceChanged(Occurrence oO) {
		// Passing null loads null into the room list, which ListBoxSelect does when no article
		// rows remain.
		if (oOccurrenceWin != null) {
			oOccurrenceWin.Load(oO, false);
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual __Usual Cancel(params __Usual[] a) {
		this.EndDialog(0); 		// Return 0 means canceling
		return __Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oControlEvent" })]
	public override __Usual ListBoxSelect(params __Usual[] a) {
		__Usual oControlEvent;
		oControlEvent = (a == null || a.Length < 1) ? __Usual._NIL : a[0];
		base.ListBoxSelect(oControlEvent);

		// Acts only when the event came from the owner combobox; other list box selections just
		// reach the base handler.
		if (oGEOwner != null && !XSharp.RT.Functions.Empty(oControlEvent) && new __Usual(oGEOwner.Control) == XSharp.RT.Functions.IVarGet(__Usual.ToObject(oControlEvent), "Control")) {

			// The "no restriction" entry is stored as an empty string, and any other value is
			// stored as the owner text.
			oOrder.RestrictToOwner = (string)(oGEOwner.Value == (__Usual)Language.GetLang("LANG_NO_RESTRICTION") ? (__Usual)"" : oGEOwner.Value);
			oArticleWin.Load(oOrder, true);

			// When no rows remain there is nothing to select, so the room list is loaded with null
			// instead.
			if (oArticleWin.ListView.ItemCount > (__Usual)0) {
				oArticleWin.ListView.SelectItem(1);
			} else {
				this.AggregatedOccurrenceChanged(null);
			}
		}

		return __Usual._NIL; // nil == false
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual __Usual OK(params __Usual[] a) {
		this.EndDialog(1); 		// Return 1 means ok
		return __Usual._NIL;
	}
}
