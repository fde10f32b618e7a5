using Domain.DynGui;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;
using XSharp;

/// <summary>
/// One flag of a flat flag window (FlatFlagWindow): the flag's groups drawn as a panel among the
/// other flags' panels, one below the other, instead of on a tab. Position is the panel's 1-based
/// slot in the owner's list of panels.
/// </summary>
public class FlatFlagSubWindow : DynamicFlagWindow
{
	protected uint nPosition;
	protected bool lDrawHeader;
	protected bool lDrawAllHeaders;
	protected bool lDrawAddDynamicFieldButton;
	protected bool lAutoSaveOnRemoveElement;
	protected uint nXOffetOfExpandedGUIElements;
	protected bool lExpandTextGUIElementeHeight;

	public FlatFlagSubWindow(__Usual oOwner, __Usual oProject, __Usual oFlagCache, __Usual oDrawerProperties)
		: base(__Usual.ToObject(oOwner), (Project)__Usual.ToObject(oProject), (FlagCache)__Usual.ToObject(oFlagCache), __Usual.ToObject(oDrawerProperties) as TabWindowDrawerProperties)
	{
		// The panel is named by its flag, as a tab page is.
		this.Caption = this.oFlagCache == null ? "" : this.oFlagCache.Name;
	}

	public virtual uint Position
	{
		get { return nPosition; }
		set { nPosition = value; }
	}

	/// <summary>Whether the flag's caption is drawn as a heading above its groups.</summary>
	public virtual bool DrawHeader
	{
		get { return lDrawHeader; }
		set { lDrawHeader = value; }
	}

	/// <summary>Whether every group's label is drawn as a heading.</summary>
	public virtual bool DrawAllHeaders
	{
		get { return lDrawAllHeaders; }
		set { lDrawAllHeaders = value; }
	}

	/// <summary>Whether a button to add the flag's unused group elements is drawn.</summary>
	public virtual bool DrawAddDynamicFieldButton
	{
		get { return lDrawAddDynamicFieldButton; }
		set { lDrawAddDynamicFieldButton = value; }
	}

	/// <summary>Whether removing an element saves the item at once.</summary>
	public virtual bool AutoSaveOnRemoveElement
	{
		get { return lAutoSaveOnRemoveElement; }
		set { lAutoSaveOnRemoveElement = value; }
	}

	public virtual FieldDataManager FieldDataManager
	{
		get { return oFDM; }
		set { oFDM = value; }
	}

	/// <summary>The x offset of elements that stretch over the panel's width.</summary>
	public virtual uint XOffetOfExpandedGUIElements
	{
		get { return nXOffetOfExpandedGUIElements; }
		set { nXOffetOfExpandedGUIElements = value; }
	}

	/// <summary>Whether multi-line text elements grow to their text's height.</summary>
	public virtual bool ExpandTextGUIElementeHeight
	{
		get { return lExpandTextGUIElementeHeight; }
		set { lExpandTextGUIElementeHeight = value; }
	}

	/// <summary>The flag's group elements that hold no data for the item and so were not drawn.</summary>
	public virtual __Array NotAddedGroupElementCaches
	{
		get { return aNotAddedGroupElementCaches ?? new __Array(new __Usual[0]); }
	}

	/// <summary>
	/// Adds the chosen group elements (from NotAddedGroupElementCaches) to the panel: each field gets
	/// empty data in the field data manager, so the element counts as holding data, and the panel is
	/// drawn and loaded again; the owner then moves the panels below to the new height.
	/// </summary>
	public virtual void AddGroupElements(__Array aGroupElementCaches)
	{
		if (oFDM == null || aGroupElementCaches == null)
		{
			return;
		}
		for (int nI = 1; nI <= (int)XSharp.RT.Functions.ALen(aGroupElementCaches); nI++)
		{
			GroupElementCache oGEC = (GroupElementCache)__Usual.ToObject(aGroupElementCaches[nI - 1]);
			foreach (FieldCache oFieldCache in oGEC.Fields)
			{
				oFDM.CreateField(oFieldCache);
			}
		}
		// DrawControls collects the elements still without data again.
		aNotAddedGroupElementCaches = new __Array(new __Usual[0]);
		this.DrawControls();
		this.Load(oFDM, true);
		XSharp.RT.Functions.Send(this.Owner, "ResizeAndMove", nPosition);
	}

	/// <summary>
	/// Takes the element's data out of the field data manager and draws and loads the panel again;
	/// false when the panel holds no data of the element. The owner moves the panels below.
	/// </summary>
	public virtual bool __RemoveGroupElementCache(GroupElementCache oGEC)
	{
		if (oFDM == null || !oFDM.ContainsDataOfGroupElement(oGEC))
		{
			return false;
		}
		oFDM.RemoveGroupElement(oGEC);
		if (lAutoSaveOnRemoveElement)
		{
			oFDM.Save();
		}
		aNotAddedGroupElementCaches = new __Array(new __Usual[0]);
		this.DrawControls();
		this.Load(oFDM, true);
		return true;
	}
}
