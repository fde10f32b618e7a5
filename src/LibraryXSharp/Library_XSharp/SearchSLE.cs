/*
 * Single-line edit that, on message 135 with wParam 13, calls the owner's SEARCH method with
 * itself instead of normal handling. It selects its text when it gains focus.
 */
namespace Library_XSharp
{
	public class SearchSLE : VO.SingleLineEdit
	{
		public SearchSLE(object oOwner, object nId, object oPoint, object oDimension)
			: base(oOwner, nId, oPoint, oDimension)
		{
		}

		#region Overridden Methods

		[XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oEvent" })]
		public override XSharp.__Usual Dispatch(params XSharp.__Usual[] _Args)
		{
			XSharp.__Usual @event = (_Args == null || _Args.Length < 1) ? XSharp.__Usual._NIL : _Args[0];
			// All three conditions must hold; if the owner has no SEARCH method, the event goes to
			// the base Dispatch.
			if (XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(@event), "Message") == (XSharp.__Usual)135 &&
			    XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(@event), "wParam") == (XSharp.__Usual)13 &&
			    XSharp.RT.Functions.IsMethod(XSharp.__Usual.ToObject(this.Owner), "SEARCH"))
			{
				XSharp.__Usual owner = this.Owner;
				XSharp.__Usual search = (XSharp.__Usual)new XSharp.__Symbol("SEARCH");
				XSharp.__Usual[] parameters = new XSharp.__Usual[1];
				parameters[0] = XSharp.__Usual.op_Implicit(this);
				XSharp.RT.Functions.Send(owner, search, parameters);
				// Returning 1 ends handling here, so the base Dispatch never sees this event.
				return (XSharp.__Usual)1;
			}
			return base.Dispatch(@event);
		}



		[XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oFCE" })]
		public override XSharp.__Usual FocusChange(params XSharp.__Usual[] _Args)
		{
			XSharp.__Usual focusChangeEvent = (_Args == null || _Args.Length < 1) ? XSharp.__Usual._NIL : _Args[0];
			if ((bool)XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(focusChangeEvent), "GotFocus"))
			{
				// Start 0 and end -1 select from the first character through the end of the text.
				this.Selection = XSharp.__Usual.op_Implicit(new VO.Selection(0, -1));
			}
			return XSharp.__Usual._NIL;
		}

		#endregion Overridden Methods
	}
}
