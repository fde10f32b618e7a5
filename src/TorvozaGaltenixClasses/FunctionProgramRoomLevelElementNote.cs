/*
 * A cache element note owned by a room level. Rows go to
 * function_program_function_structure_element_note with the room level's ID as level_id.
 * oRoomLevel is dereferenced here, so it must not be null.
 */
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class FunctionProgramRoomLevelElementNote : FunctionProgramElementNote
	{
		public FunctionProgramRoomLevelElementNote(int nId, Project oProject, string cFlagNo, string cGroupNo, string cGroupElementNo, RoomLevel oRoomLevel) : base(nId, oProject, cFlagNo, cGroupNo, cGroupElementNo)
		{
			cNoteTable = "function_program_function_structure_element_note";
			cRoomLevelIdAttribute = "level_id";
			aRoomLevelIdParams = new __Array(new __Usual[] { oRoomLevel.ID });
		}
	}
}
