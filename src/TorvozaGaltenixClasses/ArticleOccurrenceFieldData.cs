/*
 * Field data for one room article occurrence. The query constructor uses the project's
 * ArticleInstanceWindowCache, and InitializeSettings ties stored values to occurrence_data by
 * occurrence_id.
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

	public class ArticleOccurrenceFieldData : DynamicFieldData
	{
		public ArticleOccurrenceFieldData(global::SQLQuery oQuery, Project oProject, DBItem oItem)
			: base(oQuery, oProject, oItem, oProject.ArticleInstanceWindowCache)
		{
		}

		public ArticleOccurrenceFieldData(Domain.DynGui.FieldCache oFC, Project oProject, DBItem oItem)
			: base(oFC, oProject, oItem)
		{
		}

		public override void InitializeSettings(DBItem oItem)
		{
			// When _CheckItem rejects the item, the settings stay as they were. Otherwise
			// aIdParams and aIdValues pair by position: one key column and its value.
			if (!_CheckItem(oItem, new __Symbol("AbstractRoomArticleOccurrence")))
			{
				return;
			}
			var oRoomOcc = (RoomArticleOccurrence)oItem;
			aIdParams = new __Array(new __Usual[] { "occurrence_id" });
			aIdValues = new __Array(new __Usual[] { oRoomOcc.OccurrenceID });
			cDataTable = "occurrence_data";
		}
	}

}
