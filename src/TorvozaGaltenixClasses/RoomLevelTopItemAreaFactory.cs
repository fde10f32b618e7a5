/*
 * Area factory for the root level view. Its Query lists every level of the project with area sums,
 * colour and full number, ordered by number, and reports zero diagrams for each.
 */
namespace Torvoza.Galtenix.Classes
{
   public class RoomLevelTopItemAreaFactory: RoomLevelAreaFactory
   {
		public override string Query
		{
			get { 
				return 	"SELECT s.*, full_room_level_no(id) as full_no, f.color, 0 as diagram_count "+
									"FROM level_sqm_sum s JOIN room_function_structure f USING (id) WHERE f.project_id=? ORDER BY f.no";
			}
		}
		
			public RoomLevelTopItemAreaFactory(Project oProject):base(oProject)
		{
			LimitItemParamsBeforeExtraParams = false;
		}

	}
}
