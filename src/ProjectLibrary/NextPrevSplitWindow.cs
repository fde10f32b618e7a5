using VO;
using XSharp;

/// <summary>
/// A split window that shows one record of a list window and steps to the next or previous row of
/// that list (toolbar/menu items 1091 and 1092, or a row chosen from the history menu, id 50000 +
/// row). The container that does the stepping suits the kind of list window; it asks this window
/// through CheckListItemDesc whether a row can be shown and loads it through FillDataSavingFirst.
/// </summary>
public class NextPrevSplitWindow : SplitWindow
{
	protected NextPrevContainer oContainer;

	public NextPrevSplitWindow()
	{
	}

	public NextPrevSplitWindow(object oOwner, object lHorizontalDrag = null, object lVerticalDrag = null, object kAlignment = null)
		: base(oOwner, lHorizontalDrag, lVerticalDrag, kAlignment)
	{
	}

	/// <summary>The list window stepped through; setting it creates the container for its kind.</summary>
	public virtual ListWindowCommon ListWindow
	{
		get
		{
			return oContainer == null ? null : oContainer.ListWindow;
		}
		set
		{
			// DBRecordListWindow2 is tested first, so a window that matches both types gets the
			// DBRecord2 container.
			if (value is DBRecordListWindow2)
			{
				oContainer = new DBRecord2NextPrevContainer(new __Usual(this));
			}
			else if (value is DBRecordListWindow)
			{
				oContainer = new DBRecordNextPrevContainer(new __Usual(this));
			}
			else
			{
				oContainer = new NextPrevContainer(new __Usual(this));
			}
			oContainer.ListWindow = value;
		}
	}

	/// <summary>Whether the row's item can be shown here; every row by default.</summary>
	public virtual bool CheckListItemDesc(ListItemDesc oLID)
	{
		return true;
	}

	/// <summary>Enables or disables the next/previous toolbar items for the current row.</summary>
	public virtual void DisableEnableToolBarItems(params __Usual[] args)
	{
		if (oContainer != null)
		{
			oContainer.DisableEnableToolBarItems();
		}
	}

	/// <summary>Sets the window's accelerators after the toolbar items changed; none by default.</summary>
	public virtual void EnableAccelerators(params __Usual[] args)
	{
	}

	/// <summary>Shows the given item (or the item of the given id), asking to save the current one first.</summary>
	public virtual bool FillDataSavingFirst(__Usual xIn)
	{
		return false;
	}

	public override __Usual MenuCommand(params __Usual[] args)
	{
		__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		if (oContainer != null)
		{
			__Usual nId = XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId");
			if (nId == 1091 || nId == 1092 || nId > 50000)
			{
				return oContainer.MenuCommand(oEvent);
			}
		}
		return base.MenuCommand(args);
	}
}
