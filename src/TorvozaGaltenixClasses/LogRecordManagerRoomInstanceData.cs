/*
 * Narrows the dynamic-data room logs to one equipment list type. GetLogQuery adds two joins and a
 * list type condition to a restriction built from the caller's, then hands that restriction to the
 * base query builder.
 */
using System.Linq;
using XSharp;
using XSharp.Core;
using Library_XSharp;
using Domain.DynGui;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerRoomInstanceData : LogRecordManagerRoomDynData
	{
		public LogRecordManagerRoomInstanceData(Project oProject, string cLogName, string cLogTable, string cDynTablePrefix, Domain.EquipmentListType oListType)
			: base(oProject, cLogName, cLogTable, cDynTablePrefix, "")
		{
			this.oListType = oListType;
			// Each list type reads the same log table: the id tells the rows apart for BuildLogRecord.
			cLogUniqueId = oListType.Id.ToString();
		}


		protected Domain.EquipmentListType oListType;

		/// <summary>
		/// Uses the article-instance window cache in place of the inherited one.
		/// </summary>
		public override WindowCache WindowCache
		{
			get
			{
				return oProject.ArticleInstanceWindowCache;
			}
		}

		public override GetLogQueryInfo[] GetLogQuery(SearchViewWindowResult oRestriction)
		{
			// All additions go to a new SearchViewWindowResult built from oRestriction, not to the
			// caller's object.
			SearchViewWindowResult oNewRestriction = new SearchViewWindowResult(oRestriction);

			// GROUP BY on all four columns collapses the version rows to one per room, article,
			// quantity and list type, so the join does not repeat a log row once per version.
			oNewRestriction.AddFromPart(
				"(SELECT room_id, article_id, quantity_id, equipment_list_type_id from article_room_quantity_version group by 1,2,3,4) av ON av.room_id = log.room AND av.article_id = log.article_id AND av.quantity_id = log.quantity_id", new __Array());

			// The list type id is bound to this condition's own placeholder.
			oNewRestriction.AddWhereCondition("AND", " av.equipment_list_type_id=? ", new __Array(new __Usual[] { oListType.Id }), "", "", "");

			oNewRestriction.AddFromPart(
				"article a ON a.article_id = log.article_id", new __Array());

			// The base builder puts the added joins into the FROM part and the condition into the
			// WHERE part, along with their parameters.
			return base.GetLogQuery(oNewRestriction);
		}

	}
}
