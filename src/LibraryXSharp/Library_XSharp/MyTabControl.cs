/*
 * Tab control that copies a tab's caption onto the page object being appended, passes gained focus
 * on to the selected page, and changes a tab's text through the Win32 tab API. It reads or selects
 * tabs through the aPages array, where each entry holds the page's symbol as its first item.
 */
using System;
using System.Collections.Generic;

namespace Library_XSharp
{
	public class MyTabControl : VO.TabControl
	{
		public MyTabControl(object oOwner, object nId = null, object oPoint = null, object oDimension = null, object kStyle = null)
			: base(oOwner, nId, oPoint, oDimension, kStyle)
		{
		}

		#region Overridden Methods

		[XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "symTabName", "cCaption", "xPage", "nImage" })]
		public override XSharp.__Usual AppendTab(params XSharp.__Usual[] _Args)
		{
			// Missing trailing arguments become NIL before the base call.
			int nArgs = _Args != null ? _Args.Length : 0;
			var tabName = nArgs < 1 ? XSharp.__Usual._NIL : _Args[0];
			var caption = nArgs < 2 ? XSharp.__Usual._NIL : _Args[1];
			var tabPage = nArgs < 3 ? XSharp.__Usual._NIL : _Args[2];
			var image = nArgs < 4 ? XSharp.__Usual._NIL : _Args[3];

			var result = (bool)base.AppendTab(tabName, caption, tabPage, image);
			// The caption is pushed onto the page only when a page object was passed and it has an
			// assignable CAPTION.
			if (XSharp.RT.Functions.Empty(tabPage) == false &&
			    XSharp.RT.Functions.IsAssign(XSharp.__Usual.ToObject(tabPage), "CAPTION") == true)
			{
				XSharp.RT.Functions.IVarPut(XSharp.__Usual.ToObject(tabPage), "Caption", caption);
			}
			return result;
		}

		#endregion Overridden Methods



		#region Public Methods

		public virtual unsafe void ChangeTabCaption(string cNewCaption, int nTabIndex)
		{
			var allocateds = new List<IntPtr>();
			VO._winTC_ITEM tcItem = default(VO._winTC_ITEM);

			try
			{
				// The converted text is recorded in allocateds and freed in finally, after
				// TabCtrl_SetItem has read it, even if the call throws.
				var pszCaption = new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(cNewCaption,
					allocateds));
				tcItem.mask |= 1U;
				tcItem.pszText = pszCaption;
				VOWin32APILibrary.Functions.TabCtrl_SetItem(this.Handle(), nTabIndex, &tcItem);
			}
			finally
			{
				XSharp.Internal.CompilerServices.String2PszRelease(allocateds);
			}
		}



		[XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oEvent" })]
		public override XSharp.__Usual FocusChange(params XSharp.__Usual[] _Args)
		{
			var @event = (_Args == null || _Args.Length < 1) ? XSharp.__Usual._NIL : _Args[0];

			if ((bool)XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(@event), "GotFocus"))
			{
				XSharp.RT.Functions.__InternalSend(this.SelectedTabPage, "SetFocus");
			}
			return XSharp.__Usual._NIL;
		}



		public virtual XSharp.__Symbol GetTabPageSymName(int nIndex)
		{
			// nIndex is 1-based; past the last page the default symbol is returned.
			if (nIndex > (int)XSharp.RT.Functions.ALen(this.aPages))
			{
				return default(XSharp.__Symbol);
			}
			return (XSharp.__Symbol)((XSharp.IIndexer)this.aPages[nIndex - 1])[0];
		}



		public virtual void SelectAll()
		{
			// Each tab is selected in turn, so the last tab ends up selected.
			for (var i = 1U; i <= XSharp.RT.Functions.ALen(this.aPages); i += 1U)
			{
				this.SelectTab(((XSharp.IIndexer)this.aPages[(int)i - 1])[0]);
			}
		}

		#endregion Public Methods
	}
}
