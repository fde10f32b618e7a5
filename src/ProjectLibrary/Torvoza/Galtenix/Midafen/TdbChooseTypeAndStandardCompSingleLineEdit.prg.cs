/*
 * Search field for the chooser dialogs. Whenever it gains focus, it makes button 100 of its owning
 * dialog the default, so Enter runs the search. It then lets the base class handle the focus
 * change.
 */
using VO;
using XSharp;

namespace  Torvoza.Galtenix.Midafen
{
	using global::System;
	using global::System.Diagnostics;
	using global::VO;
	using global::Library_XSharp;
	using global::XSharp;
	using global::Torvoza.Galtenix.Classes;
	using global::Torvoza.Galtenix.Library;
	using static global::XSharp.RT.Functions;
	using static global::Library_XSharp.Functions;

	public class TdbComponentDialogSearch : SingleLineEdit
	{
		public TdbComponentDialogSearch(object oOwner, object nId = null, object oPoint = null, object oDimension = null, object kStyle = null)
			: base(oOwner, nId, oPoint, oDimension, kStyle)
		{
		}

		/// <summary>The sixth argument names the field (its HyperLabel), e.g. _SEARCH for the name search.</summary>
		public TdbComponentDialogSearch(object oOwner, object nId, object oPoint, object oDimension, object kStyle, __Symbol symName)
			: base(oOwner, nId, oPoint, oDimension, kStyle)
		{
			this.HyperLabel = new HyperLabel(symName);
		}

		public override __Usual FocusChange(params __Usual[] uParams)
		{
			// The focus-change event is expected as the first argument.
			__Usual oFCE = (uParams != null && uParams.Length >= 1) ? uParams[0] : __Usual._NIL;
			if ((bool)IVarGet(__Usual.ToObject(oFCE), "GotFocus"))
			{
				// The owner must be a DialogWindow; in the chooser dialogs, 100 is the Search
				// button's ID.
				DialogWindow_ChangeDefaultPB((DialogWindow)__Usual.ToObject(this.Owner), 100);
			}
			base.FocusChange(oFCE);

			return __Usual._NIL;
		}
	}
}
