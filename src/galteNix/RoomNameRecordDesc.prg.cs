/*
 * Persists one room-name description row and its optional drawing name to the database. Save first
 * writes the description itself: an insert for a new row, a delete that also clears the text from
 * matching rooms, or an update that carries a changed text into room_drawing_name and room. Except
 * after a delete, it then reconciles the room_drawing_name row for the current name and text.
 * Occurrences is looked up through a base helper with the current name and text.
 */
using Torvoza.Galtenix.Classes;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class RoomNameRecordDesc : RoomNameRecordCommon
{
	public RoomNameRecordDesc( ) : base( ) { }

	/// <summary>A new description row of the given text, drawing name and room count; its room name is set through Name.</summary>
	public RoomNameRecordDesc(Project oProject, string cDescription, string cDrawingName, uint nRooms) : base(oProject, cDescription, cDrawingName, nRooms) { }

	public override __Array Occurrences
	{
		get
		{
			// Keyed on the current text, so after an unsaved edit the lookup uses the new value
			// rather than cOrgVal.
			return _getOccurrences(cName, cVal);
		}
	}
    public override bool Save()
    {
        SQLQuery oTmpSQL; bool lTmpSuccess = false;
        // lNew is tested first, so a row that is both new and flagged deleted is inserted rather
        // than deleted.
        if (lNew)
        {
            oTmpSQL = new SQLQuery("INSERT INTO room_name_description(name, description) VALUES(?,?)", new __Array(new __Usual[] { cName, cVal }), false);
            lTmpSuccess = oTmpSQL.Success;
            oTmpSQL.Close();
            lHasChanged = false;
            lNew = false;
        }
        else
        {
            if (lDeleted) // DESCRIPTION HAS BEING DELETED
            {
                oTmpSQL = new SQLQuery("DELETE FROM room_name_description WHERE name = ? AND description = ?", new __Array(new __Usual[] { cName, cVal }), false);
                lTmpSuccess = oTmpSQL.Success;
                oTmpSQL.Close();
                if (lTmpSuccess)
                {
                    // Runs only when the description row was removed; rooms that used this name
                    // and text keep their name but lose their description.
                    oTmpSQL = new SQLQuery("UPDATE room SET description = NULL WHERE name = ? AND description = ?", new __Array(new __Usual[] { cName, cVal }), false);
                    lTmpSuccess = oTmpSQL.Success;
                    oTmpSQL.Close();
                }
                // Returning here skips the drawing-name step; the delete above leaves any
                // room_drawing_name row for this name and text in place.
                return lTmpSuccess;
            }
            else if (lHasChanged) // DESCRIPTION HAS BEING UPDATED
            {
                // Matched on cOrgVal, the text as last saved, because cVal already holds the
                // edited text.
                oTmpSQL = new SQLQuery("UPDATE room_name_description SET description =? WHERE name = ? AND description = ?", new __Array(new __Usual[] { cVal, cName, cOrgVal }), false);
                lTmpSuccess = oTmpSQL.Success;
                oTmpSQL.Close();
                if (lTmpSuccess) // UPDATE ALL ROOMS WITH DESCRIPTION
                {
                    // The success of this statement is not read; only the later room update sets
                    // lTmpSuccess.
                    oTmpSQL = new SQLQuery("UPDATE room_drawing_name SET description = ? WHERE name = ? AND description = ?", new __Array(new __Usual[] { cVal, cName, cOrgVal }));
                    oTmpSQL.Close();
                    oTmpSQL = new SQLQuery("UPDATE room SET description = ? WHERE name = ? AND description = ?", new __Array(new __Usual[] { cVal, cName, cOrgVal }), false);
                    lTmpSuccess = oTmpSQL.Success;
                    oTmpSQL.Close();
                }
                // The old value is reset once the updates succeeded, so the next save compares
                // against the new text.
                if (lTmpSuccess)
                {
                    cOrgVal = cVal;
                    lHasChanged = false;
                }
            }
        }

        // SAVE DRAWING NAME
        oTmpSQL = new SQLQuery("SELECT drawing_name FROM room_drawing_name WHERE name = ? AND description = ?", new __Array(new __Usual[] { cName, cVal }));
        if (!oTmpSQL.Success)
        {
            oTmpSQL.Close();
            return false;
        }

        // With a stored row, an empty cDrawingName deletes it, a different one updates it, and an
        // equal one leaves it. Without a row, only a non-empty name inserts one.
        if (oTmpSQL.RowCount > 0)
        {
            // UPDATE / DELETE
            if (Empty(cDrawingName))
            {
                oTmpSQL.Close();
                oTmpSQL = new SQLQuery("DELETE FROM room_drawing_name WHERE name = ? AND description = ?", new __Array(new __Usual[] { cName, cVal }));
                oTmpSQL.Close();
            }
            else if (!StrEquals(cDrawingName, FromDBToString(oTmpSQL.FieldGet(1))))
            {
                oTmpSQL.Close();
                oTmpSQL = new SQLQuery("UPDATE room_drawing_name SET drawing_name=? WHERE name = ? AND description = ?", new __Array(new __Usual[] { cDrawingName, cName, cVal }));
                oTmpSQL.Close();
            }
            else
            {
                oTmpSQL.Close();
            }
        }
        else if (!Empty(cDrawingName))
        {
            oTmpSQL.Close();
            oTmpSQL = new SQLQuery("INSERT INTO room_drawing_name (drawing_name, name, description) VALUES (?,?,?)", new __Array(new __Usual[] { cDrawingName, cName, cVal }));
            oTmpSQL.Close();
        }
        // Reflects only the description step; none of the drawing-name statements affect the
        // result.
        return lTmpSuccess;
    }
}
