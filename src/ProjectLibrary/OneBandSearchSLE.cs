/*
 * Search edit for a tool bar band. It sends Enter to a window given at construction, where
 * SearchSingleLineEdit sends it to its own owner.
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

public class OneBandSearchSLE : SearchSingleLineEdit
{
	/// <summary>
	/// The window that gets the Search call; it differs from the control's owner, which is the
	/// band.
	/// </summary>
	protected internal object oOwnerWindow;
	protected internal uint dwLastMessage;

	/// <summary>
	/// The edit sits in oOwner (a tool bar band); Enter goes to oOwnerWindow's Search.
	/// </summary>
	public OneBandSearchSLE(object oOwnerWindow, object oOwner, object nId, object oPoint = null, object oDimension = null)
		: base(oOwner, nId, oPoint, oDimension)
	{
		this.oOwnerWindow = oOwnerWindow;
	}
	
	[ClipperCallingConvention(new string[] { })]
		public override int ProcessEnter(params __Usual[] _) {
		
		// If oOwnerWindow has no Search method, Enter does nothing, but 1 is still returned.
		if(Functions.IsMethod(oOwnerWindow, "Search"))
		{
			Functions.Send(oOwnerWindow, "Search", this.TextValue);
		}
		return 1;
	}
}
