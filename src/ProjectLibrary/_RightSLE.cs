/*
 * Extends rightSLE with a write-only FocusSelectStyle stored in wFocusSel, and consumes
 * right-button-down events before the base Dispatch sees them.
 */
using XSharp;


	public class _RightSLE : rightSLE
	{
		public _RightSLE(object oOwner, object nId, object oPoint, object oDimension, object kStyle)
			: base(oOwner, nId, oPoint, oDimension, kStyle)
		{
		}


		public virtual __Usual FocusSelectStyle
		{
			set { wFocusSel = (int)value; }
		}
		
		
		public override __Usual Dispatch(params __Usual[] args)
		{
			__Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
			// Unlike a checked Event cast, Message is read late-bound from whatever argument
			// arrives.
			if (__Usual.__InexactEquals(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "Message"), (__Usual)516)) // WM_RBUTTONDOWN
			{
					return (__Usual)1;		   // must disable :FocusChange() use by the OnFocusChange method of VO
			}
			return base.Dispatch(oEvent);
		}

	}
