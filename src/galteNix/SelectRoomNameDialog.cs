/*
 * Lets the user choose a room name and a description. Both combo boxes are laid out through
 * DynamicGUIDrawer. The name list comes from the room preferences, while the description list
 * starts empty and is refilled from PossibleDescriptions each time the name combo's selection
 * changes. OKButton copies both current texts into the fields behind SelectedName and
 * SelectedDescription before the base closes the dialog. Read those properties after OK; until
 * then they hold their defaults.
 */
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using Languages;

public class SelectRoomNameDialog : DynamicGUIDialog
{
	// Deklarasjon
	protected GUIElementComboBox oGEDescription;
	protected GUIElementComboBox oGERoomName;
	protected string cSelectedName;
	protected string cSelectedDescription;
	protected Project oProject;
	protected RoomManager oRoomManager;

	/// <summary>
	/// SelectRoomNameDialog(oOwner, oProject, aRooms): a room name and a description of it, both
	/// editable combo boxes (the descriptions follow the chosen name), preset from the first room.
	/// </summary>
	public SelectRoomNameDialog(__Usual oOwner, Project oProject, __Array aRooms)
		: base(oOwner, 1, Language.GetLang("LANG_ROOM_NAME"))
	{
		this.oProject = oProject;
		this.oRoomManager = (RoomManager)oProject.RoomManager;
		oGERoomName = new GUIElementComboBox(oProject.RoomPreferencesManager.RoomNames, 6);
		oGEDescription = new GUIElementComboBox(new __Array(), 6);
		// An empty aRooms leaves both boxes without a preset. Otherwise only the first room is
		// used.
		if (ALen(aRooms) > 0)
		{
			Room oRoom = (Room)__Usual.ToObject(aRooms[0]);
			oGERoomName.DefaultVal = oRoom.Name;
			oGEDescription.DefaultVal = oRoom.Description;
		}
		oDrawer = new DynamicGUIDrawer();
		oDrawer.Add(Language.GetLang("LANG_NAME") + ":", new __Usual(oGERoomName));
		oDrawer.Add(Language.GetLang("LANG_DESCRIPTION") + ":", new __Usual(oGEDescription));
	}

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
		// Events without a control are ignored, so the IVarGet calls below always have an object
		// to read.
		if (Empty(oCE) || Empty(IVarGet(__Usual.ToObject(oCE), "Control")))
		{
			return __Usual._NIL;
		}
		// Controls are compared by identity, so only the name combo triggers a refill of the
		// descriptions.
		if (IVarGet(__Usual.ToObject(oCE), "Control") == oGERoomName.Control)
		{
			((ComboBox)oGEDescription.Control).FillUsing(oProject.RoomPreferencesManager.PossibleDescriptions((string)((ComboBox)oGERoomName.Control).CurrentText));
		}
		return __Usual._NIL;
	}

	public override __Usual OKButton(params __Usual[] args)
	{
		// CurrentText is read, not the list selection, so a name typed into the box is kept too.
		cSelectedName = (string)((ComboBox)oGERoomName.Control).CurrentText;
		cSelectedDescription = (string)((ComboBox)oGEDescription.Control).CurrentText;
		return base.OKButton();
	}
}
