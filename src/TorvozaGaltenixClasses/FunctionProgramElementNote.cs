/*
 * Keeps one note for a cache element, identified by its flag, group and group element numbers,
 * under an owning project or room level. Subclasses set the table, the owner id column and its
 * value in aRoomLevelIdParams. Save chooses insert, delete or update from the lNew, lDeleted and
 * lHasChanged flags. The Note setter marks a note deleted when its text becomes empty.
 */
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class FunctionProgramElementNote : DBRecord
	{
		protected string cNote;

		protected string cFlagNo;

		protected string cGroupNo;

		protected string cGroupElementNo;

		protected string cNoteTable;

		protected string cRoomLevelIdAttribute;

		protected __Array aRoomLevelIdParams;

		public virtual string CacheElementNo
		{
			get
			{
				return cFlagNo + cGroupNo + cGroupElementNo;
			}
		}

		public virtual string Note
		{
			get
			{
				return cNote;
			}
			set
			{
				var cNote_SET = value;
				if (cNote_SET != cNote)
				{
					cNote = cNote_SET;
					lHasChanged = true;
					// Clearing the text marks the note for deletion on the next Save; giving it text
					// again unmarks it.
					lDeleted = Empty(cNote);
				}
			}
		}

		public FunctionProgramElementNote(int nId, Project oProject, string cFlagNo, string cGroupNo, string cGroupElementNo) : base(nId, oProject)
		{
			cNote = cNote??"";
			this.cFlagNo = this.cFlagNo??"";
			this.cGroupNo = this.cGroupNo??"";
			this.cGroupElementNo = this.cGroupElementNo??"";
			cNoteTable = cNoteTable??"";
			cRoomLevelIdAttribute = cRoomLevelIdAttribute??"";
			this.cFlagNo = cFlagNo;
			this.cGroupNo = cGroupNo;
			this.cGroupElementNo = cGroupElementNo;
		}

		public override bool Load(SQLQuery oQuery)
		{
			nID = FromDBToInt(oQuery.FieldGetByName("id"));
			// The owner id is read from the column the subclass named, so cRoomLevelIdAttribute
			// must be set before Load runs.
			aRoomLevelIdParams = new __Array(new __Usual[] { oQuery.FieldGetByName(cRoomLevelIdAttribute) });
			cNote = FromDBToString(oQuery.FieldGetByName("note"));
			cFlagNo = FromDBToString(oQuery.FieldGetByName("flag_no"));
			cGroupNo = FromDBToString(oQuery.FieldGetByName("group_no"));
			cGroupElementNo = FromDBToString(oQuery.FieldGetByName("group_element_no"));
			return true;
		}

		public override bool Save()
		{
			SQLQuery oQuery;
			if (lNew)
			{
				// A new note with no text never gets a row. It is only marked as deleted.
				if (Empty(cNote))
				{
					lDeleted = true;
					return true;
				}
				oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { cNoteTable + "_id_seq" }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				nID = (int)oQuery.FieldGet(1);
				oQuery.Close();
				// aRoomLevelIdParams is placed first to match cRoomLevelIdAttribute at the head of
				// the column list, for example (project_no, id, note, flag_no, group_no,
				// group_element_no).
				oQuery = new SQLQuery("INSERT INTO " + cNoteTable + "(" + cRoomLevelIdAttribute + ", id, note, flag_no, group_no, group_element_no) VALUES (?,?,?,?,?,?)", ArrayMerge(aRoomLevelIdParams, new __Array(new __Usual[] { nID, cNote, cFlagNo, cGroupNo, cGroupElementNo })));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();
				lNew = false;
			}
			else if (lDeleted)
			{
				oQuery = new SQLQuery("DELETE FROM " + cNoteTable + " WHERE id = ?", new __Array(new __Usual[] { nID }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();
				// After a delete the object counts as new again, so giving it text and saving
				// inserts a fresh row with a new id.
				lNew = true;
				lDeleted = false;
				lHasChanged = false;
			}
			else if (lHasChanged)
			{
				// Only the note text is updated, and the cache element numbers stay as they were
				// inserted.
				oQuery = new SQLQuery("UPDATE " + cNoteTable + " SET note=? WHERE id=?", new __Array(new __Usual[] { cNote, nID }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				oQuery.Close();
				lHasChanged = false;
			}
			return true;
		}
	}
}
