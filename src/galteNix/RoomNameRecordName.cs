/*
 * Stores a room name row in room_name and keeps its drawing-name rule in step: the
 * room_drawing_name row for that name whose description is null. Save first writes the name row,
 * choosing insert, delete or rename from lNew, lDeleted and lHasChanged in that order. It then
 * reconciles the rule with cDrawingName. A delete returns at once without touching the rule.
 */
using Torvoza.Galtenix.Classes;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class RoomNameRecordName : RoomNameRecordCommon
{
	// Deklarasjon
	protected int nNoDescs;
	protected int nNoSimular;

	/// <summary>A room name row of the given text, drawing name and room count.</summary>
	public RoomNameRecordName(Project oProject, string cName, string cDrawingName, uint nRooms) : base(oProject, cName, cDrawingName, nRooms) { }

	public virtual int NoDescs
	{
		get { return nNoDescs; }
		set { nNoDescs = value; }
	}

	public virtual int NoSimular
	{
		get { return nNoSimular; }
		set { nNoSimular = value; }
	}

	public override __Array Occurrences
	{
		get { return _getOccurrences(cVal, ""); }
	}

	public override bool Save()
	{
		bool lRetVal = false;
		SQLQuery qQuery;

		// The flags are tested in this order, so a new record is inserted even if it is also
		// marked deleted or changed.
		if (lNew)
		{
			qQuery = new SQLQuery("INSERT INTO room_name(name) VALUES(?)", new __Array(new __Usual[] { cVal }), false);
			lRetVal = qQuery.Success;
			qQuery.Close();
			lHasChanged = false;
			lNew = false;
		}
		else if (lDeleted)
		{
			qQuery = new SQLQuery("DELETE FROM room_name WHERE name = ?", new __Array(new __Usual[] { cVal }), false);
			lRetVal = qQuery.Success;
			qQuery.Close();
			return lRetVal;
		}
		else if (lHasChanged)
		{
			// The row is found by its old name, cOrgVal, because cVal already holds the new one.
			qQuery = new SQLQuery("UPDATE room_name SET name=? WHERE name=?", new __Array(new __Usual[] { cVal, cOrgVal }), false);
			lRetVal = qQuery.Success;
			qQuery.Close();
			// The rename matches on the old name, so cOrgVal is moved forward, and the name's
			// drawing-name rule follows it, only once the update succeeded.
			if (lRetVal)
			{
				// The success of this rule rename is not checked.
				qQuery = new SQLQuery("UPDATE room_drawing_name SET name=? WHERE name=? AND description IS NULL", new __Array(new __Usual[] { cVal, cOrgVal }));
				qQuery.Close();
				cOrgVal = cVal;
				lHasChanged = false;
			}
		}

		// Save the rule

		qQuery = new SQLQuery("SELECT drawing_name FROM room_drawing_name WHERE name = ? AND description IS NULL", new __Array(new __Usual[] { cVal }));
		// If the rule lookup fails, Save returns false even when the row step succeeded.
		if (!qQuery.Success)
		{
			qQuery.Close();
			return false;
		}
		// An existing rule is deleted when cDrawingName is empty, updated when it differs (for
		// example, "A-1" stored and "A-2" set), and left alone when equal. A missing rule is
		// inserted only for a non-empty drawing name.
		if (qQuery.RowCount > 0)
		{
			if (Empty(cDrawingName))
			{
				qQuery.Close();
				qQuery = new SQLQuery("DELETE FROM room_drawing_name WHERE name = ? AND description IS NULL", new __Array(new __Usual[] { cVal }));
				qQuery.Close();
			}
			else if (!StrEquals(cDrawingName, FromDBToString(qQuery.FieldGet(1))))
			{
				qQuery.Close();
				qQuery = new SQLQuery("UPDATE room_drawing_name SET drawing_name=? WHERE name = ? AND description IS NULL", new __Array(new __Usual[] { cDrawingName, cVal }));
				qQuery.Close();
			}
			else
			{
				qQuery.Close();
			}
		}
		else if (!Empty(cDrawingName))
		{
			qQuery.Close();
			qQuery = new SQLQuery("INSERT INTO room_drawing_name (drawing_name, name) VALUES (?,?)", new __Array(new __Usual[] { cDrawingName, cVal }));
			qQuery.Close();
		}

		// The result reflects only the row step. A record with no flag set returns false, and the
		// rule writes never change the result.
		return lRetVal;
	}
}
