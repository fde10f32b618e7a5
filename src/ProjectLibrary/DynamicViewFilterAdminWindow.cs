using System;
using Desktop.Common.Dialogs.Legacy;
using Languages;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

/// <summary>
/// Split window holding the filter trees and the detail pane; it asks before discarding unsaved
/// tree changes.
/// </summary>
public class DynamicViewFilterAdminWindow : FixedSplitWindow, IVulcanDialog
{
	protected DynamicViewFilterSelectionWindow oTrees;	// Windows with the tree controls
	protected DynamicViewFilterAdminDetailWindow oDetail;	// Windows with the pushbutton controls
	protected Torvoza.Galtenix.Classes.Project oProject;	// Project
	protected VO.Window oWindowToNotifyOnChangeInFilter;

	private EventHandler<int> eDialogClosingEvent;

	/// <summary>
	/// DynamicViewFilterAdminWindow(oOwner, oProject): the split window; the subclass puts its
	/// detail pane (oDetail) on top and its trees (oTrees) below.
	/// </summary>
	public DynamicViewFilterAdminWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject)
		: base(oOwner)
	{
		this.oProject = oProject;
		Layout = new Dimension(1, 2);
	}

	protected void _SetPanes(DynamicViewFilterAdminDetailWindow oDetail, DynamicViewFilterSelectionWindow oTrees)
	{
		this.oDetail = oDetail;
		this.oTrees = oTrees;
		SetPaneClient(oDetail, 1);
		SetPaneClient(oTrees, 2);
		SetPaneSize(new Dimension(600, 30), 1);
	}
	public virtual EventHandler<int> DialogClosingEvent
	{
		get { return eDialogClosingEvent; }
		set { eDialogClosingEvent = value; }
	}

	public virtual void Focus()
	{
		SetFocus();
	}

	public virtual IntPtr GetHandle()
	{
		return (IntPtr)Handle();
	}

	public virtual string GetCaption()
	{
		return Caption;
	}

	public virtual __Usual EndDialog(params __Usual[] args)
	{
		// The first argument is the result code passed to the closing event.
		int nResult = (int)((args != null && args.Length >= 1) ? args[0] : __Usual._NIL);
		if (this.eDialogClosingEvent != null)
		{
			eDialogClosingEvent(this, nResult);
		}
		return base.EndWindow();
	}

	public virtual void HideNewDelete(params __Usual[] cuParam)
	{
		oDetail.HideNewDelete();
	}

	public virtual void HideSelect(params __Usual[] cuParam)
	{
		oDetail.HideSelect();
	}

	public virtual void NotifyOnChangeInFilter(VO.Window oNotifyWindow)
	{
		this.oWindowToNotifyOnChangeInFilter = oNotifyWindow;
	}

	public override __Usual QueryClose(params __Usual[] oE)
	{
		int n;

		// YesNoCancelBox result 1 saves and 3 vetoes the close; any other answer closes without
		// saving.
		if (oTrees.HasChanged)
		{
			n = YesNoCancelBox(Language.GetLang("LANG_WARNING"), Language.GetLang("LANG_CONFIRM_SAVE"), this);
			if (n == 1)
			{
				SaveCurrentTYpe();
			}
			else if (n == 3)
			{
				return false;
			}
		}

		return true;
	}

	public virtual void SaveCurrentTYpe(params __Usual[] cuParam)
	{
		ShowWaitCursor();
		oTrees.SaveCurrentType();
		ShowNormalCursor();

		// Inform our client windows that they should reload whatever user dynamic view they have loaded
		if (this.oWindowToNotifyOnChangeInFilter != null && IsMethod(this.oWindowToNotifyOnChangeInFilter, "DynamicViewFilterSaved"))
		{
			Send(new __Usual(this.oWindowToNotifyOnChangeInFilter), new __Symbol("DynamicViewFilterSaved"));
		}
	}

	public virtual void SaveUserView(string cType)
	{
		ShowWaitCursor();
		oTrees.SaveType(cType);
		ShowNormalCursor();
	}

	public virtual void UserViewTypeChanged(string cToType)
	{
		// An empty type name skips the unsaved-changes prompt, so clearing after a delete never
		// asks.
		if (cToType != "")
		{
			// Cancelling the prompt keeps the current type loaded in the trees, and the combo box
			// shows that type again; after a rename its old name is gone and the combo box keeps
			// the new name of the same filters.
			if (!(bool)QueryClose(null))
			{
				if (oDetail.oViewsCB.FindItemValue(oTrees.oFilter.ViewType) != 0)
				{
					oDetail.oViewsCB.Value = oTrees.oFilter.ViewType;
				}
				return;
			}
		}

		oTrees.UserViewTypeChanged(cToType);
	}
}
