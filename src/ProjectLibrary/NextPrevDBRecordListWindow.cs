using VO;
using XSharp;

/// <summary>
/// A record list that shows what belongs to one record of another list window and steps to the
/// next or previous row of that list (toolbar/menu items 1091 and 1092), like NextPrevSplitWindow:
/// the container asks this window through CheckListItemDesc whether a row can be shown and loads
/// it through FillDataSavingFirst.
/// </summary>
public class NextPrevDBRecordListWindow : DBRecordListWindow
{
	protected NextPrevContainer oContainer;

	public NextPrevDBRecordListWindow()
	{
		oContainer = new NextPrevContainer(new __Usual(this));
	}

	public NextPrevDBRecordListWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, string cListHeader = null)
		: base(oOwner, oProject, cListHeader)
	{
		oContainer = new NextPrevContainer(new __Usual(this));
	}

	/// <summary>The list window stepped through; setting it creates the container for its kind.</summary>
	public virtual ListWindowCommon ListWindow
	{
		get
		{
			return oContainer.ListWindow;
		}
		set
		{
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

	/// <summary>Sets the window's accelerators after the toolbar items changed; none by default.</summary>
	public virtual void EnableAccelerators(params __Usual[] args)
	{
	}

	/// <summary>Shows what belongs to the given item (or the item of the given id).</summary>
	public virtual bool FillDataSavingFirst(__Usual xIn)
	{
		return false;
	}

	public override __Usual MenuCommand(params __Usual[] args)
	{
		__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		__Usual nId = XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId");
		if (nId == 1091 || nId == 1092 || nId > 50000)
		{
			return oContainer.MenuCommand(oEvent);
		}
		return base.MenuCommand(args);
	}
}
