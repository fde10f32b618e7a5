#pragma warning disable 1591
using XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using System.Runtime.InteropServices;
using Domain = Domain.DynGui;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;


/// <summary>
/// Supplier edit dialog; OK saves and returns 1, Cancel returns 0 without saving.
/// </summary>
public class SimpleSupplierDialog : DBItemDetailWindow
{
	protected internal VO.Control oFirstControl;

	[ClipperCallingConvention(new string[] { })]
		public virtual __Usual Cancel(params __Usual[] _) {
		this.EndDialog(0);
		
		return __Usual._NIL;
	}
	
	[ClipperCallingConvention(new string[] { })]
		public virtual __Usual OK(params __Usual[] _) {
		// Saved before closing, so a caller that sees Result 1 finds the record stored.
		this.Save();
		this.EndDialog(1);
		
		return __Usual._NIL;
	}
}
