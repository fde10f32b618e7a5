/*
 * A fixed-text control that sets lUseDrawText to false when disabled and back to true when
 * enabled, each time after the base call, returning NIL.
 */
using XSharp;


	public class _DisableEnableFixedText : VO.FixedText
	{
		public _DisableEnableFixedText(object oOwner, object nId, object oPoint, object oDimension, object cText)
			: base(oOwner, nId, oPoint, oDimension, cText)
		{
		}


		public override __Usual Disable(params __Usual[] args)
		{
		    base.Disable();
		    lUseDrawText = false;
			return __Usual._NIL;
		}

		public override __Usual Enable(params __Usual[] args)
		{
		    base.Enable();
		    lUseDrawText = true;
			return __Usual._NIL;
		}

	}
