/*
 * Carries one settable flag, EnableSoftMatching, which is false unless set.
 */
namespace AddIns.UI.SyncBy.Rooms;

public class SyncByRoomMatcherOptions
{
	public bool EnableSoftMatching { get; set; }
}
