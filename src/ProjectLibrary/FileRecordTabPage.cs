/*
 * Passes the item held by a field data manager to a file record list window, which lists that
 * item's files. Read-only changes go to the same window, and notify events are sent up to the
 * owner.
 */
using VO;

using Torvoza.Galtenix.Classes;
using Library_XSharp;
using XSharp;
using XSharp.RT;
using XSharp.RDD;
using Languages;
using Functions = XSharp.RT.Functions;

public class FileRecordTabPage : TabDialogPage
{
	protected FileRecordListWindow oListWin;
	protected Torvoza.Galtenix.Classes.Project oProject;
#region Methods
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void DrawControls(params __Usual[] args)
	{
	}

	public override bool Load(FieldDataManager oFieldDataManager, bool lForceReload)
	{
		DBItem oId;
		// A wrong argument type is logged and reported as failure, unlike the undrawn case below,
		// which reports success.
		if (!Functions.IsInstanceOfUsual(new __Usual(oFieldDataManager), "FieldDataManager"))
		{
			Library_XSharp.Functions.DebugOutput("ERROR: Not a field data manager! " + Functions.AsString(new __Usual(oFieldDataManager)));
			return false;
		}

		// Until controls are drawn there is no list to fill, so loading is skipped but reported as
		// successful.
		if (!lControlsDrawn)
		{
			return true;
		}

		oId = oFieldDataManager.Item;
		// The list window reloads only for a different item or when forced, and its Load returns
		// true either way.
		return oListWin.Load(oId, lForceReload);
	}



	[XSharp.Internal.ClipperCallingConvention(new string[] { "sEvent", "uExtra" })]
	public virtual __Usual Notify(params __Usual[] args)
	{
		int nArgs = args != null ? args.Length : 0;
		__Usual sEvent = nArgs >= 1 ? args[0] : __Usual._NIL;
		__Usual uExtra = nArgs >= 2 ? args[1] : __Usual._NIL;
		// Events are passed up to the owner unchanged.
		Functions.Send(this.Owner, "Notify", sEvent, uExtra);
		return __Usual._NIL;
	}


	public override void SetReadOnly(bool lValue)
	{
		oListWin.SetReadOnly(lValue);
	}

#endregion
}
