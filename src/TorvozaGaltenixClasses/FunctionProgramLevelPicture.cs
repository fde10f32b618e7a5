/*
 * Stores pictures for a function structure level in function_program_function_structure_image,
 * with the item id in level_id and the cache element numbers from the base class.
 */
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Support;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class FunctionProgramLevelPicture : DBItemPictureWithGUICacheElement
	{
		protected DBItem oItemToGetIdFor;

		public virtual DBItem ItemToGetIdFor
		{
			set
			{
				oItemToGetIdFor = value;
			}
		}

		public override __Usual _GetItemId(DBItem oItem)
		{
			// When ItemToGetIdFor is set, its ID is returned in place of the passed item's ID.
			if (!Empty((object)oItemToGetIdFor))
			{
				return (__Usual)oItemToGetIdFor.ID;
			}
			return (__Usual)oItem.ID;
		}

		public FunctionProgramLevelPicture(Project oProject, int nID, string cTime, string cUser, string cNote, int nPosition, string cFlagNo, string cGroupNo, string cGroupElementNo) : base(oProject, nID, cTime, cUser, cNote, nPosition, cFlagNo, cGroupNo, cGroupElementNo)
		{
			_cTable = "function_program_function_structure_image";
			_cItemAtt = "level_id";
		}
	}
}
