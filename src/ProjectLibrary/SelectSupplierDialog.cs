/*
 * Supplier picker: a list of supplier names and ids with a New button that opens the supplier form
 * and, on OK, confirms the new supplier as the choice.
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

using Languages;

public class SelectSupplierDialog : SearchableListSelectorDialog
{
	/// <summary>
	/// SelectSupplierDialog(oOwner, oProject): lists the suppliers a query gives (name,
	/// supplier_id); the supplier id is the row's id.
	/// </summary>
	public SelectSupplierDialog(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		this.Caption = Language.GetLang("LANG_SUPPLIER");
		// Matches the second column, so GetSelectedId reads the supplier id.
		symIdCol = new __Symbol("SUPPLIER_ID");
		aListViewColumFields = new __Array(new __Usual[] { "NAME", "SUPPLIER_ID" });
		aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_NAME"), "Id" });
		aListViewColumWidth = new __Array(new __Usual[] { 40, 8 });
	}
	[ClipperCallingConvention(new string[] { })]
		public override void New(params __Usual[] _) {
		
		Supplier oSupplier = new Supplier(oProject);
		SimpleSupplierDialog oSSD = new SimpleSupplierDialog(this.Owner, oProject, oSupplier, true);
		oSSD.Caption = Language.GetLang("LANG_NEW");
		oSSD.Load(oSupplier, true);
		oSSD.Show(3);
		
		// Only a form closed with OK makes the new supplier the choice and confirms this dialog,
		// so the caller reads its id and name through oNewItem. Any other result leaves the picker
		// open.
		if(oSSD.Result == 1)
		{
			oNewItem = oSupplier;
			OKButton();
		}
	}
}
