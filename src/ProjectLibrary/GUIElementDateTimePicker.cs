/*
 * Wraps a date-time picker control as a dynamic form element. The constructor takes the rollback,
 * display format, size and tooltip, and Draw creates the control. Load and Clear set its date.
 * HasChanged compares the selected date, rendered as DToS text, with the text that _SaveOrgValue
 * stores. Draw must run before any member that casts oCon to the picker.
 */
using Library_XSharp;
using System;
using Torvoza.Galtenix.Classes;
using VO;

using VOWin32APILibrary;



public class GUIElementDateTimePicker : GUIElement
{
	/// <summary>
	/// GUIElementDateTimePicker(cToolTip, nRollbackDays, cFormat, oDimension): a date picker; a
	/// shown date is moved back by nRollbackDays.
	/// </summary>
	public GUIElementDateTimePicker(params XSharp.__Usual[] args)
	{
		XSharp.__Usual uDays = _Arg(args, 1);
		XSharp.__Usual uFormat = _Arg(args, 2);
		// Missing or non-numeric arguments fall back to no rollback, and a missing or non-string
		// format falls back to dd.MM.yyyy.
		this.nRollbackDays = XSharp.RT.Functions.IsNumeric(uDays) ? (int)uDays : 0;
		this.cFormat = XSharp.RT.Functions.IsString(uFormat) ? (string)uFormat : "dd.MM.yyyy";
		_InitSizeAndToolTip(_Arg(args, 3), _Arg(args, 0));
		// A size the arguments leave unset defaults to 100 by 20, which the Width setter relies on
		// because it keeps oSize.Height.
		if (this.oSize == null)
		{
			this.oSize = new Dimension(100, 20);
		}
	}

	protected int nRollbackDays;
	protected string cFormat;
	public override unsafe bool HasChanged
	{
		get
		{
			VO._WINSYSTEMTIME* ptr = (VO._WINSYSTEMTIME*)(void*)XSharp.RT.Functions.MemAlloc((uint)sizeof(VO._WINSYSTEMTIME));
			string cCurrentValue = "";
			MyDateTimePicker myDateTimePicker = (MyDateTimePicker)this.oCon;
			// A zero result from SendMessage, which writes into the buffer allocated above, counts
			// as a valid date; the buffer is freed before the getter returns.
			bool lValid = (VOWin32APILibrary.Functions.SendMessage(this.oCon.Handle(), 4097U, 0U, (int)ptr) == 0);
			cCurrentValue = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.DToS((XSharp.__Date)myDateTimePicker.SelectedDate));
			// The element counts as changed when a valid date's DToS text differs from the saved
			// text, when there is no valid date but the saved text was non-empty, or when it is
			// deleted or forced changed.
			bool result = (this.cOrgValue != cCurrentValue && lValid) || (!lValid && !XSharp.RT.Functions.Empty(this.cOrgValue)) || this.lDeleted || this.lForceChanged;
			XSharp.RT.Functions.MemFree((IntPtr)ptr);
			return result;
		}
	}
	public override XSharp.__Usual Value
	{
		get
		{
			return ((MyDateTimePicker)this.oCon).SelectedDate;
		}
		set
		{
			base.Value = value;
		}
	}
	public override int Width
	{
		set
		{
			this.oSize = new Dimension(value, this.oSize.Height);
		}
	}
	public override void _DoSetReadOnly(params XSharp.__Usual[] args)
	{
		// Read-only always disables the control; otherwise it is re-enabled only if the element
		// itself is enabled.
		if (this.lIsReadOnly)
		{
			this.oCon.Disable();
			return;
		}
		if (this.lEnabled)
		{
			this.oCon.Enable();
		}
	}
	public override void _SaveOrgValue(DynamicFieldData oFD)
	{
		this.cOrgValue = XSharp.RT.Functions.DToS((XSharp.__Date)oFD.Value);
	}
	public override void Clear(params XSharp.__Usual[] args)
	{
		MyDateTimePicker myDateTimePicker = (MyDateTimePicker)this.oCon;
		myDateTimePicker.SelectedDate = XSharp.RT.Functions.Today();
		myDateTimePicker.SelectedDate = XSharp.__Date.NullDate();
		this.ResetDefaultValues();
	}
	public override void Disable(params XSharp.__Usual[] args)
	{
		((MyDateTimePicker)this.oCon).SelectedDate = XSharp.__Date.NullDate();
		this.oCon.Disable();
		this.lEnabled = false;
	}
	public override void Draw(Window oOwner, Point oPoint)
	{
		MyDateTimePicker myDateTimePicker = new MyDateTimePicker(oOwner, -1, new Point(oPoint.X, oPoint.Y - 20), this.oSize, 1073807366);
		myDateTimePicker.Format = this.cFormat;
		// Only a non-empty initial date is moved back; for example, a rollback of 3 turns the 10th
		// into the 7th.
		if (this.nRollbackDays != 0 && !XSharp.RT.Functions.Empty(myDateTimePicker.SelectedDate))
		{
			myDateTimePicker.SelectedDate = myDateTimePicker.SelectedDate - (XSharp.__Usual)this.nRollbackDays;
		}
		this.oCon = myDateTimePicker;
		this.oCon.ToolTipText = this.cToolTipText;
		this.oCon.Show();
		myDateTimePicker.SelectedDate = XSharp.__Date.NullDate();
		this.PostDraw();
	}
	public override void Load(DynamicFieldData oFD)
	{
		((MyDateTimePicker)this.oCon).SelectedDate = oFD.Value;
		this.PostLoad(oFD);
	}
}
