using Torvoza.Galtenix.Classes;
using XSharp;
using RT = XSharp.RT.Functions;

/// <summary>
/// Binds form elements to a record: each binding joins a property of the element's control (e.g.
/// TextValue, Checked, Value) to a property of the record, or to a pair of record methods
/// "Get"+name / "Set"+name called with a parameter. Setting Item fills the controls from the
/// record; Save writes the controls back into the record and saves it. Read-only bindings, and
/// bindings to a record property without a setter, are filled but never written back.
/// </summary>
public class GUIElementDBItemContainer
{
	public static implicit operator XSharp.__Usual(GUIElementDBItemContainer o) => new XSharp.__Usual(o);

	private sealed class Binding
	{
		public GUIElement Element;
		public __Symbol ControlProperty;
		public __Symbol ItemProperty;
		public string ItemMethodBase;
		public __Usual Param;
		public bool ReadOnly;
	}

	protected DBRecord oItem;
	private readonly System.Collections.Generic.List<Binding> aBindings = new System.Collections.Generic.List<Binding>();

	/// <summary>The record shown; setting it fills every bound control from it.</summary>
	public virtual DBRecord Item
	{
		get
		{
			return oItem;
		}
		set
		{
			oItem = value;
			Load();
		}
	}

	/// <summary>Sets the record without filling the controls.</summary>
	public virtual DBRecord ItemNoLoad
	{
		set
		{
			oItem = value;
		}
	}

	public virtual GUIElement bind(GUIElement oElement, __Symbol sControlProperty, __Symbol sItemProperty)
	{
		return _Add(new Binding { Element = oElement, ControlProperty = sControlProperty, ItemProperty = sItemProperty });
	}

	public virtual GUIElement bind(__Usual oElement, __Usual sControlProperty, __Usual sItemProperty)
	{
		return bind((GUIElement)__Usual.ToObject(oElement), (__Symbol)sControlProperty, (__Symbol)sItemProperty);
	}

	public virtual GUIElement bindOnlyRead(GUIElement oElement, __Symbol sControlProperty, __Symbol sItemProperty)
	{
		return _Add(new Binding { Element = oElement, ControlProperty = sControlProperty, ItemProperty = sItemProperty, ReadOnly = true });
	}

	public virtual GUIElement bindMethod(GUIElement oElement, __Symbol sControlProperty, string cItemMethodBase, __Usual uParam)
	{
		return _Add(new Binding { Element = oElement, ControlProperty = sControlProperty, ItemMethodBase = cItemMethodBase, Param = uParam });
	}

	public virtual GUIElement bindMethodReadOnly(GUIElement oElement, __Symbol sControlProperty, string cItemMethodBase, __Usual uParam)
	{
		return _Add(new Binding { Element = oElement, ControlProperty = sControlProperty, ItemMethodBase = cItemMethodBase, Param = uParam, ReadOnly = true });
	}

	private GUIElement _Add(Binding oBinding)
	{
		aBindings.Add(oBinding);
		// A binding added after the record was set shows the record's value at once.
		if (oItem != null && oBinding.Element != null && oBinding.Element.Control != null)
		{
			_LoadBinding(oBinding);
		}
		return oBinding.Element;
	}

	/// <summary>The object that holds the bound property: the element's control, else the element.</summary>
	private static object _Target(Binding oBinding)
	{
		object oControl = oBinding.Element.Control;
		string cProp = (string)oBinding.ControlProperty;
		if (oControl != null && (RT.IsAccess(oControl, cProp) || RT.IsAssign(oControl, cProp)))
		{
			return oControl;
		}
		return oBinding.Element;
	}

	private __Usual _ReadItem(Binding oBinding)
	{
		if (oBinding.ItemMethodBase != null)
		{
			return RT.Send(oItem, "Get" + oBinding.ItemMethodBase, oBinding.Param);
		}
		return RT.IVarGet(oItem, (string)oBinding.ItemProperty);
	}

	private void _LoadBinding(Binding oBinding)
	{
		if (oBinding.Element == null)
		{
			return;
		}
		__Usual uValue = oItem == null ? __Usual._NIL : _ReadItem(oBinding);
		RT.IVarPut(_Target(oBinding), (string)oBinding.ControlProperty, uValue);
	}

	/// <summary>Fills every bound control from the record.</summary>
	public virtual void Load()
	{
		foreach (Binding oBinding in aBindings)
		{
			_LoadBinding(oBinding);
		}
	}

	/// <summary>Fills the controls bound to one record property again (after the record changed it).</summary>
	public virtual void ReLoadProperty(__Symbol sItemProperty)
	{
		foreach (Binding oBinding in aBindings)
		{
			if (oBinding.ItemProperty != null && string.Equals((string)oBinding.ItemProperty, (string)sItemProperty, System.StringComparison.OrdinalIgnoreCase))
			{
				_LoadBinding(oBinding);
			}
		}
	}

	/// <summary>
	/// Fills the controls bound to one record property with that property of another record (a
	/// paste); the shown record itself changes only when the bindings are saved.
	/// </summary>
	public virtual void ReLoadPropertyFromItem(DBRecord oSource, __Symbol sItemProperty)
	{
		foreach (Binding oBinding in aBindings)
		{
			if (oBinding.Element != null && oBinding.ItemProperty != null && string.Equals((string)oBinding.ItemProperty, (string)sItemProperty, System.StringComparison.OrdinalIgnoreCase))
			{
				RT.IVarPut(_Target(oBinding), (string)oBinding.ControlProperty, RT.IVarGet(oSource, (string)sItemProperty));
			}
		}
	}

	/// <summary>Writes the values of the editable bindings into the record, without saving it.</summary>
	public virtual void _SaveBindings()
	{
		SaveToItem(oItem);
	}

	/// <summary>Writes the values of the editable bindings into the given record, without saving it.</summary>
	public virtual void SaveToItem(DBRecord oTarget)
	{
		if (oTarget == null)
		{
			return;
		}
		foreach (Binding oBinding in aBindings)
		{
			if (oBinding.ReadOnly || oBinding.Element == null)
			{
				continue;
			}
			__Usual uValue = RT.IVarGet(_Target(oBinding), (string)oBinding.ControlProperty);
			if (oBinding.ItemMethodBase != null)
			{
				RT.Send(oTarget, "Set" + oBinding.ItemMethodBase, oBinding.Param, uValue);
			}
			else if (!RT.IsAccess(oTarget, (string)oBinding.ItemProperty) || RT.IsAssign(oTarget, (string)oBinding.ItemProperty))
			{
				RT.IVarPut(oTarget, (string)oBinding.ItemProperty, uValue);
			}
		}
	}

	/// <summary>Writes the bindings into the record and saves it; false when there is no record or saving fails.</summary>
	public virtual bool Save()
	{
		if (oItem == null)
		{
			return false;
		}
		_SaveBindings();
		return oItem.Save();
	}
}
