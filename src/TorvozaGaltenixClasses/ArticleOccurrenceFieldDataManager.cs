/*
 * Loads field data for room article occurrences from occurrence_data rows, each joined to its
 * article_field type. Get serves one manager. LoadMultipleManagers fills many managers from a
 * single query: it walks the rows sorted by occurrence_id and hands each contiguous group to the
 * matching manager's Create. MarkElements is always false.
 */
namespace Torvoza.Galtenix.Classes
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;
	using global::XSharp;
	using global::Domain.Services.DynGUI;
	
	using Torvoza.Galtenix.Library;

	/// <summary>
	/// The articleoccurrencefielddatamanager class
	/// </summary>
	public class ArticleOccurrenceFieldDataManager : FieldDataManager
	{

		public ArticleOccurrenceFieldDataManager(Project oProject)
			: base(oProject)
		{
		}

		public override DynamicFieldData Create(global::SQLQuery oQuery)
		{
			return _Append(new ArticleOccurrenceFieldData(oQuery, oProject, oItem));
		}

		public override DynamicFieldData Create(Domain.DynGui.FieldCache oFieldCache)
		{
			return _Append(new ArticleOccurrenceFieldData(oFieldCache, oProject, oItem));
		}

		public override __Array Get(string cFlagNo)
		{
			string cSql;

			// Returns null, not an empty array, when no item is set or it is not a
			// RoomArticleOccurrence, so callers must check for null.
			if (oItem == null)
			{
				return null;
			}
			if (!(oItem is RoomArticleOccurrence))
			{
				return null;
			}
			cSql = "SELECT d.*, f.type FROM occurrence_data d NATURAL JOIN article_field f WHERE d.occurrence_id = ? ORDER BY " +
				"flag_no, group_no, group_element_no, field_no";
			return _Get(cFlagNo, cSql, new __Array(new __Usual[] { OccurrenceId }));
		}

		private int OccurrenceId
		{
			get
			{
				// Requires oItem to be a RoomArticleOccurrence; the direct cast throws
				// InvalidCastException for any other item type.
				return ((RoomArticleOccurrence)oItem).OccurrenceID;
			}
		}

		// lädt alle multiple-managers auf einmal, indem die dbabfragen extrem gebündelt werden (nützlich für
		// flaginhaltanzeigen und importterminals).
		public static bool LoadMultipleManagers(IList<ArticleOccurrenceFieldDataManager> oManagersIn, Project oProject)
		{
			List<ArticleOccurrenceFieldDataManager> oManagers;
			global::SQLQuery oQuery;
			StringBuilder cSql;
			bool lFirst;
			string cFlag;
			int nID;
			__Array aArgs;
			ArticleOccurrenceFieldDataManager oTmp = null;
			Dictionary<string, ArticleOccurrenceFieldDataManager> oManagerById;

			// A null list counts as success with nothing loaded.
			if (oManagersIn == null)
			{
				return true;
			}

			oManagers = new List<ArticleOccurrenceFieldDataManager>();
			foreach (ArticleOccurrenceFieldDataManager oManager in oManagersIn)
			{
				// Managers whose Item is new are left out of the query and keep their current
				// data. If every manager is left out, the method returns true without querying.
				if (!oManager.Item.IsNew)
				{
					oManagers.Add(oManager);
				}
			}

			if (oManagers.Count == 0)
			{
				return true;
			}

			aArgs = new __Array(new __Usual[0]);
			cSql = new StringBuilder();
			oManagerById = new Dictionary<string, ArticleOccurrenceFieldDataManager>();

			// Each manager adds one OR'd condition, and its id is added to aArgs in the same
			// order. Three managers give "(d.occurrence_id = ?) OR (d.occurrence_id = ?) OR
			// (d.occurrence_id = ?)". Dictionary.Add throws ArgumentException if two managers
			// share an occurrence id.
			cSql.Append("SELECT d.*, f.type FROM occurrence_data d NATURAL JOIN article_field f WHERE ");
			lFirst = true;
			foreach (ArticleOccurrenceFieldDataManager oManager in oManagers)
			{
				if (!lFirst)
				{
					cSql.Append("OR ");
				}
				lFirst = false;
				cSql.Append("(d.occurrence_id = ?) ");
				XSharp.RT.Functions.AAdd(aArgs, oManager.OccurrenceId);
				oManagerById.Add(XSharp.RT.Functions.AsString(oManager.OccurrenceId), oManager);
			}
			// Sorting by occurrence_id first keeps each occurrence's rows together, which lets the
			// loop switch managers only when the id changes.
			cSql.Append("ORDER BY occurrence_id, flag_no, group_no, group_element_no, field_no");

			oQuery = new global::SQLQuery(cSql.ToString(), aArgs, false);

			// If the query fails, it is closed and false is returned before any manager is
			// cleared.
			if (!oQuery.Success)
			{
				oQuery.Close();
				return false;
			}

			while (!oQuery.EOF)
			{
				nID = oQuery.FieldGetIntByName("occurrence_id");
				// On each id change, the previous manager is marked loaded, and the next one is
				// looked up and cleared before its rows are appended. An id missing from the map
				// returns false at once, and managers filled so far keep their data.
				if ((oTmp == null) || (oTmp.OccurrenceId != nID))
				{
					if (oTmp != null)
					{
						oTmp.lDataLoaded = true;
					}
					cFlag = XSharp.RT.Functions.AsString(nID);
					if (!oManagerById.ContainsKey(cFlag))
					{
						return false;
					}
					oTmp = oManagerById[cFlag];
					oTmp.ClearDynamicFieldData();
				}

				oTmp.Create(oQuery);

				oQuery.Skip(1);
			}
			// The last group has no following id change, so it is marked loaded here. Managers
			// that matched no rows are neither cleared nor marked loaded.
			if (oTmp != null)
			{
				oTmp.lDataLoaded = true;
			}
			oQuery.Close();
			return true;
		}

		public override bool MarkElements
		{
			get
			{
				return false;
			}
		}
	}
}
