/*
 * Edit control that turns the Enter key into a search. Dispatch watches for the release of Enter
 * and calls ProcessEnter before normal handling. ProcessEnter calls Search with the text on the
 * owner when the owner has that method; subclasses override it to send the text elsewhere.
 */
#pragma warning disable 1591
using XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using System.Runtime.InteropServices;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using XSharp.RDD.Support;
using XSharp.RDD.Enums;
using Desktop;
using XSharp.Core;
using Functions = XSharp.RT.Functions;

public class SearchSingleLineEdit : rightSLE
{
	public SearchSingleLineEdit()
	{
	}

	public SearchSingleLineEdit(object oOwner, object nId, object oPoint = null, object oDimension = null, object kStyle = null)
		: base(oOwner, nId, oPoint, oDimension, kStyle)
	{
	}

	[ClipperCallingConvention(new string[] { "oEvent" })]
		public override __Usual Dispatch(params __Usual[] _p) {
		var oEvent = (_p != null ? _p.Length : 0) > 0 ? _p[0] : __Usual._NIL;
		// 0x0101 is the Windows key-up message and 13 the Return key code. The event is still
		// passed to the base Dispatch afterwards.
		if(Functions.IVarGet(__Usual.ToObject(oEvent), "Message") == 0x0101 && Functions.IVarGet(__Usual.ToObject(oEvent), "wParam") == 13)
		{
			ProcessEnter();
		}
		
		return base.Dispatch(oEvent);
	}
	
	[ClipperCallingConvention(new string[] { })]
		public override int ProcessEnter(params __Usual[] _) {
		
		// Without a Search method on the owner, Enter does nothing; 1 is returned either way.
		if(Functions.IsMethod(__Usual.ToObject(this.Owner), "Search"))
		{
			Functions.Send(this.Owner, "Search", this.TextValue);
		}
		return 1;
	}
}
