/*
 * Builds room levels from database rows for one project. Query lists every level of the project
 * with its area sums, colour, room count, diagram count and full number, and QuerySingle fetches
 * one level by id. Create turns the current query row into a RoomLevel and has it load its
 * remaining fields from that same row. CreateChild makes an unsaved level under a given parent.
 */
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
    public class RoomLevelItemFactory : LevelItemFactory
    {
		public override string Query
		{
			get {
				var cQuery = "" ;
				
				cQuery = 			"SELECT s.*, f.color, " +
									"(SELECT count(*) FROM room r WHERE r.level=f.id ";
				// The extra condition only narrows the room count subquery, so levels with no
				// matching rooms are still listed, with no_rooms 0.
				if ( !Empty( cExtraWhere ) )
				{
					cQuery	 += " AND " + cExtraWhere;
				}
				
				cQuery    += ") as no_rooms, (SELECT count(*) FROM diagram WHERE level_id=f.id) as diagram_count, full_room_level_no(id) as full_no ";
				
				// Top-level rows sort as parent 0, so each set of siblings comes out together,
				// ordered by its number.
				cQuery    +=" FROM room_function_structure f " +
									"JOIN level_sqm_sum s USING (id) " +
									"WHERE f.project_id=? ORDER BY CASE WHEN f.parent IS NULL THEN 0 ELSE f.parent END, f.no ";

			 return cQuery;
			}
		}
		
		public virtual string QuerySingle
		{
			get {
				return "SELECT s.*, color, full_room_level_no(id) as full_no, "+
				"(SELECT count(*) FROM diagram WHERE level_id=f.id) AS diagram_count " +
				"FROM level_sqm_sum s JOIN room_function_structure f USING (id) WHERE id=?";
			}
		}		

		public RoomLevelItemFactory(Project oProject):base(oProject)
		{
			LimitItemParamsBeforeExtraParams = true;
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			if (Empty(oQuery))
			{
				return null;
			}
			
			RoomLevel oLevelItem;
			oLevelItem = new RoomLevel(oQuery.FieldGetIntByName("id"),
				oQuery.FieldGetStringByName("name"),
				this.oProject,
				oQuery.FieldGetStringByName("no"),
				oQuery.FieldGetIntByName("parent"));
			oLevelItem.Load(oQuery);
			
			return oLevelItem;
		}
		
		public override LevelItem CreateChild(params __Usual[] args)
		{
			int nCount = args != null ? args.Length : 0;
			__Usual oParent = nCount >= 1 ? args[0] : __Usual._NIL;
			__Usual oProject = nCount >= 2 ? args[1] : __Usual._NIL;
			
			// Id 0 with an empty name and number marks a new level; the parent id is read from the
			// first argument's ID field, and the second argument must be the project.
			return new RoomLevel(0, "", (Project)__Usual.ToObject(oProject), "", (int)IVarGet(__Usual.ToObject(oParent), "ID"));
		}
	}
}
