/*
 * Intercepts events for a multi-line edit: a message-135 event sets EventReturnValue to 4 and is
 * consumed, a matching tab key is pasted as a tab character, and releasing F2 or Escape sends "OK"
 * or "Cancel" to the owner.
 */
using XSharp;


public class ExpandTextDialigMLE : VO.MultiLineEdit
{
	public ExpandTextDialigMLE(object oOwner, object nId, object oPoint, object oDimension, object kStyle)
		: base(oOwner, nId, oPoint, oDimension, kStyle)
	{
	}

	public override __Usual Dispatch(params __Usual[] args)
	{
			// With no argument, or one that is not an Event, the call passes to base.Dispatch
			// unchanged.
			__Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
			if (!XSharp.RT.Functions.IsInstanceOfUsual(oEvent, "Event"))
			{
				return base.Dispatch(oEvent);
			}
			VO.Event oEvt = (VO.Event)__Usual.ToObject(oEvent);
			if (oEvt.Message == 135)
			{
				EventReturnValue = 4;
				return (__Usual)1;
			}
			if (oEvt.Message == 258u && oEvt.wParam == 9u)
			{
				// tab should be inserted
				this.Paste("\t");
				// Returning here skips base.Dispatch, so the base never sees this event.
				return (__Usual)1;
			}
			return base.Dispatch(oEvt);
	}


	public override __Usual KeyUp(params __Usual[] args)
	{
	__Usual oKE = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
	if (!XSharp.RT.Functions.Empty(oKE) && XSharp.RT.Functions.IVarGet(__Usual.ToObject(oKE), "KeyCode") == (__Usual)113)  // VK_F2
	{
		XSharp.RT.Functions.Send(this.Owner, (__Usual)"OK");
	}
	else if (!XSharp.RT.Functions.Empty(oKE) && XSharp.RT.Functions.IVarGet(__Usual.ToObject(oKE), "KeyCode") == (__Usual)27)  // VK_ESCAPE
	{
		XSharp.RT.Functions.Send(this.Owner, (__Usual)"Cancel");
	}
	// The owner message is sent first, and base.KeyUp still runs for every key.
	return base.KeyUp(oKE);
	}
}
