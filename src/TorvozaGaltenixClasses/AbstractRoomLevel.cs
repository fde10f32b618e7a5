using Domain.DynGui;
using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Base of the levels of the room function structure (RoomLevel) and of its top item, the
	/// project (RoomLevelTopItem): the function programme's element notes and pictures.
	/// </summary>
	public abstract class AbstractRoomLevel : LevelItem
	{
		protected AbstractRoomLevel(int nID, string cName, Project oProject) : base(nID, cName, oProject)
		{
		}

		/// <summary>The level's own pictures and diagrams, not those of a group element.</summary>
		protected string cColor = "";

		/// <summary>The level's colour as text a ColorConverter reads (e.g. "#FFRRGGBB").</summary>
		public virtual string Color
		{
			get
			{
				return cColor;
			}
			set
			{
				if (cColor != value)
				{
					cColor = value;
					lHasChanged = true;
				}
			}
		}

		public override __Array Images => GetImages(false, null);

		public abstract __Array GetAllFunctionProgramElementNotes();

		/// <summary>A new note of the level for the group element.</summary>
		public abstract FunctionProgramElementNote NewFunctionProgramElementNote(GroupElementCache oNoteForGEC);

		/// <summary>The pictures of the level given to the group element.</summary>
		public virtual __Array GetImagesForGroupElement(GroupElementCache oGroupElementCache) => GetImages(true, oGroupElementCache);

		/// <summary>
		/// With lAssignedToGroupElement the pictures given to a group element (to the one in
		/// oLimitToGroupElementCache, when given), else the pictures given to none.
		/// </summary>
		protected abstract __Array GetImages(bool lAssignedToGroupElement, GroupElementCache oLimitToGroupElementCache);

		/// <summary>
		/// The query of a picture table (its rows with the uploader's full name, in their order)
		/// under the condition cWhere; the group element's numbers are appended to aParams.
		/// </summary>
		protected virtual string GetImagesQuery(string cTable, string cWhere, __Array aParams, bool lAssignedToGroupElement, GroupElementCache oLimitToGroupElementCache)
		{
			string cSQL = "SELECT i.id, i.time, i.note, i.position, i.flag_no, i.group_no, i.group_element_no, u.full_name FROM " + cTable +
				" i LEFT JOIN users u ON (i.username = u.username) WHERE " + cWhere;
			if (!lAssignedToGroupElement)
			{
				cSQL += " AND i.flag_no IS NULL";
			}
			else if (oLimitToGroupElementCache == null)
			{
				cSQL += " AND i.flag_no IS NOT NULL";
			}
			else
			{
				cSQL += " AND i.flag_no = ? AND i.group_no = ? AND i.group_element_no = ?";
				AAdd(aParams, oLimitToGroupElementCache.Group.Flag.FlagNo);
				AAdd(aParams, oLimitToGroupElementCache.Group.GroupNo);
				AAdd(aParams, oLimitToGroupElementCache.GroupElementNo);
			}
			return cSQL + " ORDER BY i.position";
		}
	}
}
