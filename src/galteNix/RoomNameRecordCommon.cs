using Torvoza.Galtenix.Classes;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

/// <summary>
/// A row of the room name editor: a room name (RoomNameRecordName) or one of a name's
/// descriptions (RoomNameRecordDesc). cVal is the value the row edits, cOrgVal the value it was
/// loaded with (renames match on it), cDrawingName the drawing-name rule kept for the row in
/// room_drawing_name, and nRooms the number of rooms the row was counted for.
/// </summary>
public abstract class RoomNameRecordCommon : DBRecord
{
	protected string cVal = "";
	protected string cOrgVal = "";
	protected string cDrawingName = "";
	protected uint nRooms;

	protected RoomNameRecordCommon() : base(0, null)
	{
	}

	/// <summary>A new row (saved with an insert) of the given value, drawing name and room count.</summary>
	protected RoomNameRecordCommon(Project oProject, string cVal, string cDrawingName, uint nRooms) : base(0, oProject)
	{
		this.cVal = cVal ?? "";
		this.cOrgVal = this.cVal;
		this.cDrawingName = cDrawingName ?? "";
		this.nRooms = nRooms;
	}

	/// <summary>The rooms that carry this row's name (and description).</summary>
	public abstract __Array Occurrences { get; }

	/// <summary>The name or description text the record stands for.</summary>
	public virtual string Value
	{
		get { return cVal; }
	}

	/// <summary>Reads the row's value from the first column of the query's current row; the row is then an existing one.</summary>
	public override bool Load(SQLQuery oQuery)
	{
		if (oQuery == null || oQuery.EOF)
		{
			return false;
		}
		cVal = FromDBToString(oQuery.FieldGet(1));
		cOrgVal = cVal;
		lNew = false;
		lHasChanged = false;
		return true;
	}

	/// <summary>
	/// The rooms of the project, not deleted, of the given name and, when a description is given,
	/// of that description, in room number order.
	/// </summary>
	protected virtual __Array _getOccurrences(string cRoomName, string cDescription)
	{
		var aRooms = new __Array();
		string cQuery = "SELECT r.id FROM room r JOIN room_function_structure f ON (r.level = f.id) WHERE f.project_id = ? AND r.deleted IS FALSE AND r.name = ?";
		var aParams = new __Array(new __Usual[] { (__Usual)oProject.Number, cRoomName });
		if (!Empty(cDescription))
		{
			cQuery += " AND r.description = ?";
			AAdd(aParams, cDescription);
		}
		var oQuery = new SQLQuery(cQuery + " ORDER BY r.room_func_no", aParams, false);
		while (oQuery.Success && !oQuery.EOF)
		{
			AAdd(aRooms, new __Usual(new Room((int)oQuery.FieldGet(1), oProject)));
			oQuery.Skip(1);
		}
		oQuery.Close();
		return aRooms;
	}
}
