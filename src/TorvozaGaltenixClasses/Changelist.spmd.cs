/*
 * Maps one change_list row to an object. Load reads id, name, description, created and created_by,
 * either from a query row it is given or by fetching the row by id. Save writes the record back by
 * inserting, deleting or updating, depending on the lNew, lDeleted and lHasChanged flags kept by
 * the base record. Only Description and LogNote can be set here: Description marks the record
 * changed, while LogNote is held in memory and Save doesn't write it.
 */
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class Changelist : DBRecord
	{
		protected string cCreatedBy;
		protected string cCreated;
		protected string cDescription;
		protected string cLogNote;

		public virtual string Created
		{
			get { return cCreated; }
		}

		public virtual string CreatedBy
		{
			get { return cCreatedBy; }
		}

		public virtual string Description
		{
			get
			{
				return cDescription;
			}
			set
			{
				string cValue = value;

				// Only a real change sets lHasChanged, so assigning the same text keeps an
				// unchanged record out of the next Save's UPDATE.
				if (!Library_XSharp.Functions.StrEquals(cDescription, cValue))
				{
					lHasChanged = true;
					cDescription = cValue;
				}
			}
		}

		public virtual string LogNote
		{
			get
			{
				return cLogNote;
			}
			set
			{
				string cValue = value;

				cLogNote = cValue;
			}
		}

		public Changelist(int nId, Project oProject) : base(nId, oProject)
		{
			cCreatedBy = cCreatedBy ?? "";
			cCreated = cCreated ?? "";
			cDescription = cDescription ?? "";
			cLogNote = cLogNote ?? "";
		}

		public override bool Load(SQLQuery oQuery)
		{
			bool lFetch = false;
			// With no query given, the row is fetched by nID and the query is closed here; a
			// passed query is read at its current row and left open for its owner.
			if (Empty(oQuery))
			{
				oQuery = new SQLQuery("SELECT * FROM change_list WHERE id = ?", new __Array(new __Usual[] { nID }), false);
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				lFetch = true;
			}

			nID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("id"));
			cName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name"));
			cDescription = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("description"));
			cCreated = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("created"));
			cCreatedBy = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("created_by"));

			if (lFetch)
			{
				oQuery.Close();
			}

			return true;
		}

		public override bool Save()
		{
			SQLQuery oQuery;

			// The branches are tested in this order and only one runs per call; with no flag set,
			// Save does nothing and returns true.
			if (lNew)
			{
				// Get unused index
				oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "change_list_id_seq" }));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				nID = (int)oQuery.FieldGet(1);
				oQuery.Close();

				// INSERT
				oQuery = new SQLQuery("INSERT INTO change_list(id, name, description) VALUES (?,?,?)", new __Array(new __Usual[] { nID, cName, cDescription }), true);

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				// Once the insert is closed, the record is reloaded by its new id, which fills
				// created and created_by from the stored row, since the insert sets only id, name
				// and description.
				oQuery.Close();

				// Done
				Load(null);
				lNew = false;
			}
			else if (lDeleted)
			{
				// Delete record
				oQuery = new SQLQuery("DELETE FROM change_list WHERE id = ?", new __Array(new __Usual[] { nID }), false);

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				oQuery.Close();

				// Done
				lDeleted = false;
				lHasChanged = false;
			}
			else if (lHasChanged)
			{
				// UPDATE
				oQuery = new SQLQuery("UPDATE change_list SET name=?, description=? WHERE id=?",
					new __Array(new __Usual[] { cName, cDescription, nID }), false);

				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				oQuery.Close();

				// Done
				lHasChanged = false;
			}

			return true;
		}
	}
}
