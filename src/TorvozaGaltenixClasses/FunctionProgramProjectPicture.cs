/*
 * Stores pictures for a whole project in function_program_project_image, with the cache element
 * numbers from the base class.
 */
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class FunctionProgramProjectPicture : DBItemPictureWithGUICacheElement
	{
		public override __Usual _GetItemId(DBItem oItem)
		{
			// The passed item is ignored, and the value written to project_no is the project's
			// number.
			return (__Usual)oProject.Number;
		}
		public FunctionProgramProjectPicture(Project oProject, int nID, string cTime, string cUser, string cNote, int nPosition, string cFlagNo, string cGroupNo, string cGroupElementNo) : base(oProject, nID, cTime, cUser, cNote, nPosition, cFlagNo, cGroupNo, cGroupElementNo)
		{
			_cTable = "function_program_project_image";
			_cItemAtt = "project_no";
		}
	}
}
