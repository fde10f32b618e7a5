/*
 * Builds the advanced room search's field list. It starts with the room manager's search
 * attributes, then adds spec attributes depending on the user's rights and the project's equipment
 * list types.
 */
using galteNix;
using XSharp;
using Torvoza.Galtenix.Classes;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class RoomSearchViewWindow : AbstractSearchViewWindow
{
	private const int ACCESS_READ_WRITE = 4;

	/// <summary>The advanced room search of the project (RoomManager.GetAdvancedSearch).</summary>
	public RoomSearchViewWindow(__Usual oOwner, __Usual oProject)
		: base(__Usual.ToObject(oOwner), (Project)__Usual.ToObject(oProject))
	{
	}

	public override void BuildSearchFields(params __Usual[] args)
	{
		__Array aRoomSearchFields;
		RoomManager oRoomManager = (RoomManager)oProject.RoomManager;
		// The list is rebuilt on each call, so repeated calls do not duplicate fields.
		aSearchFields = new __Array(new __Usual[0]);
		aRoomSearchFields = oRoomManager.SearchAttribs();

		AAppend(aSearchFields, aRoomSearchFields);
		// The separator appears when either right is below ACCESS_READ_WRITE, but the data-sheet
		// attribute only when room rights are. For example, room rights 4 and surface rights 2
		// give a separator with nothing after it from this block.
		if ((int)oProject.User.RoomRights < ACCESS_READ_WRITE || (int)oProject.User.RoomSurfaceTreatmentRights < ACCESS_READ_WRITE)
		{
			AAdd(aSearchFields, new SearchSeparatorAttribute());
			if ((int)oProject.User.RoomRights < ACCESS_READ_WRITE)
			{
				AAdd(aSearchFields, new RFPSearchAttribute(oProject, Language.GetLang("LANG_CHOOSE_RFP_SPESIFICATION")));
			}
		}
		// Article and occurrence searches are offered only when at least one equipment list type
		// exists. The occurrence search links r.id to room_id.
		if (oProject.RoomPreferencesManager.EquipmentListTypes.Count > 0)
		{
			AAdd(aSearchFields, new RoomArticleSpecSearchAttribute(oProject, Language.GetLang("LANG_CHOOSE_ARTICLE_SPESIFICATION")));
			AAdd(aSearchFields, new OccurrenceSpecSearchAttribute(oProject, Language.GetLang("LANG_CHOOSE_OCCURRENCE_SPECIFICATION"), "r.id", "room_id"));
		}
	}
}
