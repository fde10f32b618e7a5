/*
 * Lighter room level factory that reads room_function_structure alone, without joining the area
 * sums. Its Query keeps the room count, diagram count and full number. Create copies the row's
 * fields straight into the RoomLevel's properties instead of calling Load.
 */
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
    public class RoomLevelItemSimpleFactory: RoomLevelItemFactory
    {
        
		public override string Query
		{
			get {
				var cQuery = "" ;
				
				cQuery = 			"SELECT f.*, (SELECT count(*) FROM room r WHERE r.level=f.id ";
				// As in the base factory, cExtraWhere limits only which rooms are counted, not
				// which levels are returned.
				if ( !Empty( cExtraWhere ) )
				{
					cQuery	 = cQuery + (" AND " + cExtraWhere);
				}
				
				cQuery    += ") as no_rooms, (SELECT count(*) FROM diagram WHERE level_id=f.id) as diagram_count, full_room_level_no(id) as full_no ";
				
				cQuery    +=" FROM room_function_structure f " +
									"WHERE f.project_id=? ORDER BY CASE WHEN f.parent IS NULL THEN 0 ELSE f.parent END, f.no ";

			 return cQuery;
			}
		}


		public RoomLevelItemSimpleFactory(Project oProject):base(oProject)
		{
			LimitItemParamsBeforeExtraParams = true;
		}

		
		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			if (Empty(oQuery))
			{
				return null;
			}
			
			var oLevelItem = new RoomLevel(oQuery.FieldGetIntByName("id"),
			oQuery.FieldGetStringByName("name"),
			this.oProject,
			oQuery.FieldGetStringByName("no"),
			oQuery.FieldGetIntByName("parent"));
			
			
			// no_rooms and full_no are aliases computed in Query, so Query and Create must keep
			// the same column names.
			oLevelItem.NoMembers       = oQuery.FieldGetIntByName("no_rooms");
			oLevelItem.FullNo          = oQuery.FieldGetStringByName("full_no");
			
			oLevelItem.Color = oQuery.FieldGetStringByName("color");
			oLevelItem.DiagramCount = oQuery.FieldGetIntByName("diagram_count");
			
			return oLevelItem;
		}
    }
}
