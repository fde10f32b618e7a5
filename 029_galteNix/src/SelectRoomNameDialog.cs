using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

/// <summary>
/// Lets the user pick a room name, then a description from the choices allowed for that name.
/// </summary>
public class SelectRoomNameDialog : DynamicGUIDialog
{
	// Deklarasjon
	protected GUIElementComboBox oGEDescription;
	protected GUIElementComboBox oGERoomName;
	protected string cSelectedName;
	protected string cSelectedDescription;
	protected Project oProject;
	protected RoomManager oRoomManager;

	public virtual string SelectedDescription
	{
		get { return cSelectedDescription; }
	}

	public virtual string SelectedName
	{
		get { return cSelectedName; }
	}

	public override __Usual ListBoxSelect(params __Usual[] args)
	{
		__Usual oCE = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		base.ListBoxSelect(oCE);
		if (Empty(oCE) || Empty(IVarGet(__Usual.ToObject(oCE), "Control")))
		{
			return __Usual._NIL;
		}
		// Only a change in the name box refills the description list; changes in the description
		// box are ignored.
		if (IVarGet(__Usual.ToObject(oCE), "Control") == oGERoomName.Control)
		{
			((ComboBox)oGEDescription.Control).FillUsing(oProject.RoomPreferencesManager.PossibleDescriptions((string)((ComboBox)oGERoomName.Control).CurrentText));
		}
		return __Usual._NIL;
	}

	/// <summary>
	/// Copies both texts before closing, so the Selected properties hold whatever was typed, even
	/// when no list entry matches.
	/// </summary>
	public override __Usual OKButton(params __Usual[] args)
	{
		cSelectedName = (string)((ComboBox)oGERoomName.Control).CurrentText;
		cSelectedDescription = (string)((ComboBox)oGEDescription.Control).CurrentText;
		return base.OKButton();
	}
}
