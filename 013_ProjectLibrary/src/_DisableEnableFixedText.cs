using XSharp;


	public class _DisableEnableFixedText : VO.FixedText
	{

		/// <summary>
		/// Grey rendering is switched off while disabled and back on when enabled.
		/// </summary>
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
