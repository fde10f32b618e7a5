using Domain.DynGui;
using Infrastructure.DynGUI;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using RT = XSharp.RT.Functions;

/// <summary>
/// One field of a dynamic form: the VO control it draws (oCon), the field cache it stands for, its
/// value as loaded (cOrgValue, to tell a change) and its read-only, enabled and default states.
/// Subclasses draw their control in Draw and end with PostDraw; Load ends with PostLoad.
/// </summary>
public abstract class GUIElement
{
	/// <summary>The n-th (0-based) argument of a Clipper-style constructor, NIL when absent.</summary>
	protected static __Usual _Arg(__Usual[] args, int n)
	{
		return args != null && args.Length > n ? args[n] : __Usual._NIL;
	}

	/// <summary>Takes a size (a Dimension) and a tooltip text from constructor arguments, where given.</summary>
	protected void _InitSizeAndToolTip(__Usual uSize, __Usual uToolTip)
	{
		if (RT.IsObject(uSize) && __Usual.ToObject(uSize) is Dimension oDim)
		{
			oSize = oDim;
		}
		if (RT.IsString(uToolTip))
		{
			cToolTipText = (string)uToolTip;
		}
	}

	public static implicit operator __Usual(GUIElement oElement) => new __Usual(oElement);
	public static explicit operator GUIElement(__Usual uElement) => (GUIElement)__Usual.ToObject(uElement);

	protected Window oOwner;
	protected Point oPoint;
	protected Dimension oSize;
	/// <summary>The height the element takes, where a subclass works it out before its size.</summary>
	protected int nHeight;
	protected Control oCon;
	protected FieldSpec oFieldSpec;
	protected string cToolTipText = "";
	protected string cOrgValue = "";
	protected bool lDeleted;
	protected bool lForceChanged;
	protected bool lEnabled = true;
	protected bool lIsReadOnly;
	protected bool lIsReadOnlyChanged;
	protected bool lAlwaysReadOnly;
	protected __Usual nOwnerAlignment;
	protected __Usual uDefaultVal;
	protected __Usual uDefaultEnableVal;
	protected Font oSpesialFont;
	protected DynamicFieldData oFD;
	protected FieldCache oFieldCache;
	protected GroupElementCache oGroupElementCache;
	protected DrawerProperties oDrawerProperties;
	private GUIElementFixedText oLabel;

	public virtual __Usual Value
	{
		get { return oCon == null ? __Usual._NIL : oCon.Value; }
		set
		{
			if (oCon != null)
			{
				oCon.Value = value;
			}
		}
	}

	/// <summary>Changed when deleted, forced, or when the value's text differs from the loaded one.</summary>
	public virtual bool HasChanged
	{
		get { return lDeleted || lForceChanged || !Library_XSharp.Functions.StrEqualsNulls(cOrgValue, RT.AsString(Value)); }
	}

	public virtual Dimension Size
	{
		get { return oSize; }
		set { oSize = value; }
	}

	public virtual int Width
	{
		get { return oSize == null ? 0 : oSize.Width; }
		set { oSize = new Dimension(value, oSize == null ? 20 : oSize.Height); }
	}

	public virtual int Height
	{
		get { return oSize == null ? 0 : oSize.Height; }
	}

	/// <summary>Whether the drawer may stretch the element to the group's width.</summary>
	public virtual bool CanAssignWidth
	{
		get { return true; }
	}

	public virtual Control Control
	{
		get { return oCon; }
	}

	public virtual __Usual OwnerAlignment
	{
		get { return nOwnerAlignment; }
		set
		{
			nOwnerAlignment = value;
			if (oCon != null)
			{
				oCon.OwnerAlignment = value;
			}
		}
	}

	public virtual FieldSpec FieldSpec
	{
		get { return oFieldSpec; }
		set { oFieldSpec = value; }
	}

	public virtual string ToolTipText
	{
		get { return cToolTipText; }
		set { cToolTipText = value ?? ""; }
	}

	/// <summary>The value a fresh (cleared or newly drawn) element shows.</summary>
	public virtual __Usual DefaultVal
	{
		get { return uDefaultVal; }
		set { uDefaultVal = value; }
	}

	/// <summary>The field cache's default (logic, number or text) for the element's enabling logic.</summary>
	public virtual __Usual DefaultEnableVal
	{
		get { return uDefaultEnableVal; }
		set { uDefaultEnableVal = value; }
	}

	public virtual GUIElementFixedText Label
	{
		get { return oLabel; }
		set { oLabel = value; }
	}

	public virtual FieldCache FieldCache
	{
		get { return oFieldCache; }
		set { oFieldCache = value; }
	}

	public virtual GroupElementCache GroupElementCache
	{
		get { return oGroupElementCache; }
		set { oGroupElementCache = value; }
	}

	public virtual DrawerProperties DrawerProperties
	{
		get { return oDrawerProperties; }
		set { oDrawerProperties = value; }
	}

	/// <summary>The field data last loaded.</summary>
	public virtual DynamicFieldData DynamicFieldData
	{
		get { return oFD; }
	}

	public virtual string FlagNo
	{
		get { return oGroupElementCache == null ? "" : oGroupElementCache.Group.Flag.FlagNo; }
	}

	public virtual string GroupNo
	{
		get { return oGroupElementCache == null ? "" : oGroupElementCache.Group.GroupNo; }
	}

	public virtual string GroupElementNo
	{
		get { return oGroupElementCache == null ? "" : oGroupElementCache.GroupElementNo; }
	}

	public virtual string FieldNo
	{
		get { return oFieldCache == null ? "" : oFieldCache.FieldNo; }
	}

	public virtual bool IsReadOnly
	{
		get { return lIsReadOnly; }
	}

	public virtual int ElementHeight
	{
		get { return Height; }
	}

	/// <summary>The width in pixels the text takes on the window.</summary>
	public virtual int _TextWidth(Window oWin, string cText)
	{
		Dimension oTextSize = oWin.SizeText(cText ?? "");
		return oTextSize == null ? 0 : oTextSize.Width;
	}

	public virtual bool IsInstanceOf(__Symbol symClass)
	{
		return RT.IsInstanceOf(this, symClass.ToString());
	}

	public virtual bool IsInstanceOfUsual(__Symbol symClass)
	{
		return IsInstanceOf(symClass);
	}

	/// <summary>Creates the element's control on oOwner, its bottom-left corner at oPoint.</summary>
	public abstract void Draw(Window oOwner, Point oPoint);

	/// <summary>
	/// What every Draw ends with: the control takes the element's owner alignment, default value
	/// and read-only state, and counts as unchanged.
	/// </summary>
	public virtual void PostDraw(params __Usual[] args)
	{
		if (oCon == null)
		{
			return;
		}
		if (!RT.Empty(nOwnerAlignment))
		{
			oCon.OwnerAlignment = nOwnerAlignment;
		}
		ResetDefaultValues();
		_DoSetReadOnly();
	}

	/// <summary>Shows the field data's value.</summary>
	public virtual void Load(DynamicFieldData oFD)
	{
		Value = oFD.Value;
		PostLoad(oFD);
	}

	/// <summary>What every Load ends with: the loaded value becomes the original one.</summary>
	public virtual void PostLoad(DynamicFieldData oFD)
	{
		this.oFD = oFD;
		_SaveOrgValue(oFD);
		lDeleted = false;
		lForceChanged = false;
		if (oCon != null)
		{
			oCon.ValueChanged = false;
		}
	}

	public virtual void _SaveOrgValue(DynamicFieldData oFD)
	{
		cOrgValue = RT.AsString(oFD.Value);
	}

	/// <summary>Writes the element's value into its field data in the manager (a changed element only).</summary>
	public virtual void SaveValueToManager(FieldDataManager oFieldDataManager)
	{
		if (HasChanged)
		{
			SaveValueToManagerNotLoaded(oFieldDataManager);
		}
	}

	/// <summary>Writes the element's value into its field data in the manager, loaded or not (made there when the item has none yet).</summary>
	public virtual void SaveValueToManagerNotLoaded(FieldDataManager oFieldDataManager)
	{
		if (oFieldDataManager == null || oFieldCache == null)
		{
			return;
		}
		DynamicFieldData oData = oFieldDataManager.GetFieldVulcan(oFieldCache) ?? oFieldDataManager.Create(oFieldCache);
		if (oData != null)
		{
			oData.Value = Value;
			oFD = oData;
		}
	}

	/// <summary>Empties the element and shows its default again.</summary>
	public virtual void Clear(params __Usual[] args)
	{
		Value = __Usual._NIL;
		cOrgValue = "";
		ResetDefaultValues();
	}

	/// <summary>Shows the default value (if any) and marks the control unchanged.</summary>
	public virtual void ResetDefaultValues(params __Usual[] args)
	{
		if (!RT.Empty(uDefaultVal))
		{
			Value = uDefaultVal;
		}
		if (oCon != null)
		{
			oCon.ValueChanged = false;
		}
	}

	public virtual void SetDefaultVal()
	{
		ResetDefaultValues();
	}

	public virtual void SetReadOnly(bool lReadOnly)
	{
		// An element set always read-only stays read-only.
		lReadOnly = lReadOnly || lAlwaysReadOnly;
		lIsReadOnlyChanged = lIsReadOnly != lReadOnly;
		lIsReadOnly = lReadOnly;
		// Before Draw there is no control yet; PostDraw applies the state then.
		if (oCon != null)
		{
			_DoSetReadOnly();
		}
	}

	/// <summary>Makes the element read-only whatever SetReadOnly is later called with (or lifts that).</summary>
	public virtual void SetAlwaysReadOnly(bool lAlways)
	{
		lAlwaysReadOnly = lAlways;
		SetReadOnly(lAlways);
	}

	/// <summary>Where the element's control stands on its window (where it was drawn, before Draw).</summary>
	public virtual Point Origin
	{
		get { return oCon != null ? oCon.Origin : oPoint; }
	}

	/// <summary>A read-only element's control is disabled; otherwise it follows the enabled state.</summary>
	public virtual void _DoSetReadOnly(params __Usual[] args)
	{
		if (oCon == null)
		{
			return;
		}
		if (lIsReadOnly)
		{
			oCon.Disable();
		}
		else if (lEnabled)
		{
			oCon.Enable();
		}
	}

	/// <summary>Whether the element was last enabled (Enable) rather than disabled (Disable).</summary>
	public virtual bool Enabled
	{
		get { return lEnabled; }
	}

	public virtual void Enable(params __Usual[] args)
	{
		lEnabled = true;
		if (oCon != null && !lIsReadOnly)
		{
			oCon.Enable();
		}
	}

	public virtual void Disable(params __Usual[] args)
	{
		lEnabled = false;
		if (oCon != null)
		{
			oCon.Disable();
		}
	}

	public virtual void Show(params __Usual[] args)
	{
		if (oCon != null)
		{
			oCon.Show();
		}
	}

	public virtual void Hide(params __Usual[] args)
	{
		if (oCon != null)
		{
			oCon.Hide();
		}
	}

	/// <summary>Moves the control nPixels down (up when negative); its owner alignment is off meanwhile.</summary>
	public virtual void MoveY(int nPixels)
	{
		if (oCon == null)
		{
			return;
		}
		__Usual uAlignment = oCon.OwnerAlignment;
		oCon.OwnerAlignment = 0;
		oCon.Origin = new Point(oCon.Origin.X, oCon.Origin.Y + nPixels);
		oCon.OwnerAlignment = uAlignment;
	}

	public virtual void SetFocus()
	{
		if (oCon != null)
		{
			oCon.SetFocus();
		}
	}

	/// <summary>A click on a control of the element; true when the element handled it.</summary>
	public virtual bool Click(Control oControl)
	{
		return false;
	}

	public virtual bool ContainsControl(Control oControl)
	{
		return oControl != null && oControl == oCon;
	}

	/// <summary>Shows how the value stands (changed, warning, saved ...); the base marks nothing.</summary>
	public virtual void _MarkElement(MarkType nType)
	{
	}

	public virtual void SetBackground(Brush oBrush)
	{
	}
}
