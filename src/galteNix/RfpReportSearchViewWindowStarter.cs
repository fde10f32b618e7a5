/*
 * Opens the room data-sheet report search as a dialog and hands back its filter. Start stores the
 * project, then VulcanDialogService.ShowDialog calls BuildWindow as a factory, which builds the
 * window with that project. DialogResult reads the built window afterwards, so it is meaningful
 * only once BuildWindow has run. The window implements IVulcanDialog by forwarding its handle,
 * caption and focus, and it raises DialogClosingEvent before it closes.
 */
using System;
using System.Collections.Generic;
using XSharp;
using Torvoza.Galtenix.Classes;
using Desktop.Common.Dialogs.Legacy;

public class RfpReportSearchViewWindowStarter
{
	private Project oProject;
	private RfpReportSearchViewWindow oDialog;

	public virtual Tuple<string, string> DialogResult
	{
		get
		{
			// Any result other than 1 yields null, so callers cannot tell a cancel from any other
			// close.
			if (oDialog.Result != 1)
			{
				return null;
			}
			SearchViewWindowResult oQuery = oDialog.SearchBuilderResult;
			// Item1 is the where-part text and Item2 its readable description.
			return new Tuple<string, string>(oQuery.WherePartAsText, oQuery.WhereConditionDescription);
		}
	}

	public virtual IVulcanDialog BuildWindow(nint oParentPointer, IEnumerable<object> oDialogParams)
	{
		this.oDialog = new RfpReportSearchViewWindow(oParentPointer, oProject);
		return oDialog;
	}

	public virtual void Start(Project oProject)
	{
		// The project must be stored before ShowDialog, because BuildWindow reads it when it
		// creates the window.
		this.oProject = oProject;
		VulcanDialogService.ShowDialog(BuildWindow);
	}
}

public class RfpReportSearchViewWindow : DynSearchViewWindow, IVulcanDialog
{
	private EventHandler<int> eDialogClosingEvent;

	/// <summary>
	/// The search dialog over the room data-sheet (RFP) fields: the RFP field tree on the left, the
	/// search rows on the right; its saved searches are those of type "RfpReport".
	/// </summary>
	public RfpReportSearchViewWindow(object oOwner, Project oProject)
		: base(oOwner, oProject)
	{
		oSplitWin.BuildSplitWin(new RFPFieldTreeWindow(oSplitWin, oProject, new VO.Point(0, 0), new VO.Dimension(400, 400)), "RfpReport");
	}

	public virtual EventHandler<int> DialogClosingEvent
	{
		get { return this.eDialogClosingEvent; }
		set { this.eDialogClosingEvent = value; }
	}

	public virtual unsafe nint GetHandle()
	{
		return (nint)this.Handle();
	}

	public virtual string GetCaption()
	{
		return this.Caption;
	}

	public virtual void Focus()
	{
		SetFocus();
	}

	public override __Usual EndDialog(params __Usual[] args)
	{
		// Takes the first argument, or NIL when there is none. The event gets it as an int, but
		// base.EndDialog still receives the original value.
		__Usual nResult = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		int dlgResult = (int)nResult;
		if (eDialogClosingEvent != null)
		{
			eDialogClosingEvent(this, dlgResult);
		}
		return base.EndDialog(nResult);
	}
}
