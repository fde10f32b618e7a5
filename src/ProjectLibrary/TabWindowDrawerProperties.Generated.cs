/*
 * Holds the layout and save options that DynamicTabWindow hands to its tab dialog's DrawTabs,
 * together with the window cache, whenever it draws or redraws the dialog. Each option is a
 * protected field behind a virtual property. Each setter only stores the value, so nothing is
 * checked or redrawn here.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;

public class TabWindowDrawerProperties
{
	protected bool lDrawLazy;
	protected bool lDrawTabs;
	protected bool lTexture;
	protected bool lTabStyleFillWidth;
	protected bool lDrawAllInFirstColumn;
	protected bool lNotifySelectedControl;
	protected bool lAllowSaveUsingChangeList;
	protected bool lAllowSaveUsingLogNote;
	protected bool lForceSaveUsingChangeList;
	protected bool lAutoSaveWhenRemovingElement;
	protected int nTopSpacing;
	protected int nLeftRightSpacing;
	protected int nColumnSpacing;
	protected int nRowSpacing;
	/// <summary>
	/// Settings for the boxes that group elements. The constructor fills them with their own
	/// defaults, separate from the window spacings above.
	/// </summary>
	protected DrawerProperties oGroupDrawerProperties;
	protected bool lAlignGroupsToMaxLabel;

	/// <summary>
	/// Every property here is virtual, so a subclass can override it to compute a value instead of
	/// reading the field.
	/// </summary>
	public virtual bool AlignGroupsToMaxLabel
	{
		get
		{
			return lAlignGroupsToMaxLabel;
		}
		set
		{
			lAlignGroupsToMaxLabel = value;
		}
	}

	public virtual bool AllowSaveUsingChangeList
	{
		get
		{
			return lAllowSaveUsingChangeList;
		}
		set
		{
			lAllowSaveUsingChangeList = value;
		}
	}

	public virtual bool AllowSaveUsingLogNote
	{
		get
		{
			return lAllowSaveUsingLogNote;
		}
		set
		{
			lAllowSaveUsingLogNote = value;
		}
	}

	public virtual int ColumnSpacing
	{
		get
		{
			return nColumnSpacing;
		}
		set
		{
			nColumnSpacing = value;
		}
	}

	public virtual bool DrawAllInFirstColumn
	{
		get
		{
			return lDrawAllInFirstColumn;
		}
		set
		{
			lDrawAllInFirstColumn = value;
		}
	}

	public virtual bool DrawLazy
	{
		get
		{
			return lDrawLazy;
		}
		set
		{
			lDrawLazy = value;
		}
	}

	public virtual bool DrawTabs
	{
		get
		{
			return lDrawTabs;
		}
		set
		{
			lDrawTabs = value;
		}
	}

	public virtual bool ForceSaveUsingChangeList
	{
		get
		{
			return lForceSaveUsingChangeList;
		}
		set
		{
			lForceSaveUsingChangeList = value;
		}
	}

	public virtual DrawerProperties GroupDrawerProperties
	{
		get
		{
			return oGroupDrawerProperties;
		}
		set
		{
			oGroupDrawerProperties = value;
		}
	}

	public virtual int LeftRightSpacing
	{
		get
		{
			return nLeftRightSpacing;
		}
		set
		{
			nLeftRightSpacing = value;
		}
	}

	public virtual bool NotifySelectedControl
	{
		get
		{
			return lNotifySelectedControl;
		}
		set
		{
			lNotifySelectedControl = value;
		}
	}

	public virtual int RowSpacing
	{
		get
		{
			return nRowSpacing;
		}
		set
		{
			nRowSpacing = value;
		}
	}

	public virtual bool TabStyleFillWidth
	{
		get
		{
			return lTabStyleFillWidth;
		}
		set
		{
			lTabStyleFillWidth = value;
		}
	}

	public virtual bool Texture
	{
		get
		{
			return lTexture;
		}
		set
		{
			lTexture = value;
		}
	}

	public virtual int TopSpacing
	{
		get
		{
			return nTopSpacing;
		}
		set
		{
			nTopSpacing = value;
		}
	}

	/// <summary>
	/// The args are ignored. AllowSaveUsingChangeList, AllowSaveUsingLogNote,
	/// ForceSaveUsingChangeList and AlignGroupsToMaxLabel are never assigned here, so they start
	/// false, as C# bool fields do.
	/// </summary>
	public TabWindowDrawerProperties(params __Usual[] args)
	{
		lDrawLazy = false;
		lDrawTabs = true;
		lTexture = true;
		lTabStyleFillWidth = false;
		lNotifySelectedControl = false;
		lDrawAllInFirstColumn = false;
		// The top spacing is 6; the left/right, column and row spacings are 5.
		nTopSpacing = 6;
		nLeftRightSpacing = 5;
		nColumnSpacing = 5;
		nRowSpacing = 5;
		// Each instance gets its own DrawerProperties object. GroupDrawerProperties returns that
		// same object, so changing its members changes the group layout of this instance only.
		oGroupDrawerProperties = new DrawerProperties();
		oGroupDrawerProperties.VerticalSpacingBetweenRows = 1;
		oGroupDrawerProperties.CaptionHeightBelowBorder = 6;
		oGroupDrawerProperties.BorderPadding = 5;
		oGroupDrawerProperties.HorizontalSpacingBetweenElements = 4;
	}
}
