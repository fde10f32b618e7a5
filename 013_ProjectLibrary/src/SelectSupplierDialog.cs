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

/// <summary>
/// Supplier picker that can also create a new supplier.
/// </summary>
public class SelectSupplierDialog : SearchableListSelectorDialog
{
	[ClipperCallingConvention(new string[] { })]
		public override void New(params __Usual[] _) {
		
		Supplier oSupplier = new Supplier(oProject);
		SimpleSupplierDialog oSSD = new SimpleSupplierDialog(this.Owner, oProject, oSupplier, true);
		((VO.Window) oSSD).Caption = Language.GetLang("LANG_NEW");
		oSSD.Load(oSupplier, true);
		((VO.Window) oSSD).Show(3);
		
		if(((VO.DialogWindow) oSSD).Result == 1)
		{
			// The new supplier becomes the selection and the picker closes at once.
			oNewItem = oSupplier;
			OKButton();
		}
	}
}
