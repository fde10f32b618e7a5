/*
 * A cache element note owned by a project. Rows go to function_program_project_element_note, and
 * the project's Number is used as the project_no value.
 */
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class FunctionProgramProjectElementNote : FunctionProgramElementNote
	{
		public FunctionProgramProjectElementNote(int nId, Project oProject, string cFlagNo, string cGroupNo, string cGroupElementNo) : base(nId, oProject, cFlagNo, cGroupNo, cGroupElementNo)
		{
			cNoteTable = "function_program_project_element_note";
			cRoomLevelIdAttribute = "project_no";
			aRoomLevelIdParams = new __Array(new __Usual[] { this.oProject.Number });
		}
	}
}
