/*
 * Declares one lookup that returns the articles found in a modelled room.
 */
using Integration.Concepts.Components.Concepts;

namespace AddIns.UI.SyncBy.Rooms
{
	public interface ISyncByRoomDataLoader
	{
		ArticlesFoundInRoomResultSet GetTopLevelArticleInfo(ModelledRoomExtId modelledRoomExtId);
	}
}
