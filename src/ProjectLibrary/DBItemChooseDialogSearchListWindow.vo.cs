/*
 * Shows the search tab's found items; opening one passes the record to the search window's Add,
 * which hands it to the choose dialog.
 */
using System;
using XSharp;


#pragma warning disable 436 // Type conflicts with imported type
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // variable assigned but not used
#pragma warning disable 414 // private property assigned but not used
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using VO;

	/// <summary>
/// The DBItemChooseDialogSearchListWindow class.
/// </summary>
public class DBItemChooseDialogSearchListWindow : DBRecordListWindow2 
{
	/// <summary>
	/// The owning search window, which receives opened records.
	/// </summary>
	protected DBItemChooseDialogSearchWindow oWin;

	/// <summary>The found items of the chooser's search tab (oWin).</summary>
	public DBItemChooseDialogSearchListWindow(DBItemChooseDialogSearchWindow oWin, Torvoza.Galtenix.Classes.Project oProject)
		: base(oWin, oProject)
	{
		this.oWin = oWin;
	}


    #region Events
	public override void DoOpen(DBRecord oItem)
	{
		// Opening a found item adds it to the chooser instead of opening it.
		oWin.Add(oItem);
	}

    #endregion

}
#pragma warning restore 436
#pragma warning restore 108
#pragma warning restore 162
#pragma warning restore 219
#pragma warning restore 414
