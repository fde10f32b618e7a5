using Library;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

/// <summary>
/// Base for one page inside the tab dialog. Every member is a no-op or a default result for
/// subclasses to override.
/// </summary>
public class TabDialogPage : DialogWindow, IExport2Excel, IExport2Word
{
	public TabDialogPage()
	{
	}

	public TabDialogPage(object oOwner, object xResourceID = null, object lModal = null) : base(oOwner, xResourceID, lModal)
	{
	}

	protected bool lControlsDrawn;

	public virtual bool ControlsDrawn
	{
		get
		{
			return lControlsDrawn;
		}
	}

	public virtual bool HasChanged
	{
		get
		{
			// By default a page never reports changes.
			return false;
		}
	}

	public virtual __Usual MarkElements
	{
		set
		{
			// do nothing
		}
	}

	// Default, not implemented. Override in user classes
	public virtual bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle)
	{
		return true;
	}

	// Default, not implemented. Override in user classes
	public virtual bool Export2Excel()
	{
		return true;
	}

	public virtual bool Export2Word()
	{
		return true;
	}

	public virtual bool DoExport2Word(WordListWriter oWriter, int nHeaderStyle)
	{
		return true;
	}

	public virtual void DrawControls(params __Usual[] args)
	{
	}

	/// <summary>
	/// The context menu and menu are destroyed and cleared before the base Destroy runs. Clearing
	/// them stops a second Destroy from reaching them again.
	/// </summary>
	public override __Usual Destroy(params __Usual[] args)
	{
		if (!Empty(this.ContextMenu))
		{
			Send(this.ContextMenu, "Destroy");
			this.ContextMenu = __Usual._NIL;
		}

		if (!Empty(this.Menu))
		{
			Send(this.Menu, "Destroy");
			this.Menu = null;
		}

		return base.Destroy();
	}

	public virtual bool Load(FieldDataManager oFieldDataManager, bool lForceReload)
	{
		// The default returns false, meaning the page loaded nothing.
		return false;
	}

	// Allow user to use <Tab> after clicking in a DataWindow, otherwise focus stays on DataWindow.
	// Other option is to use a ZoomControl or TextControl as first control.
	public override __Usual MouseButtonDown(params __Usual[] args)
	{
		__Usual oME = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		this.SetFocus();
		return base.MouseButtonDown(oME);
	}

	// Return true unless saving may fail for some reason
	public virtual bool Save(params __Usual[] args)
	{
		return true;
	}

	public virtual void SetFirstTabControl(params __Usual[] args)
	{
	}

	public virtual void SetReadOnly(bool lValue)
	{
		// do nothing
	}
}
