using Domain;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// How a room got its requirements (room.rfp_type): none yet, its own, a standard room's, its own
	/// on top of a standard room's (derived), or its own from a cabinet (shown as unique).
	/// </summary>
	public static class IRFPType
	{
		public const int NOT_CREATED = 0;
		public const int UNIQUE = 1;
		public const int FROM_STANDARD = 2;
		public const int DERIVED = 3;
		public const int FROM_CABINET = 4;
	}

	/// <summary>
	/// How a room got its surface finishes (room.room_surface_treatment_type), with the same codes
	/// as IRFPType; 4 are finishes taken from a sub-surface, shown as unique.
	/// </summary>
	public static class IRoomSurfaceTreatmentType
	{
		public const int NOT_CREATED = 0;
		public const int UNIQUE = 1;
		public const int FROM_STANDARD = 2;
		public const int DERIVED = 3;
		public const int FROM_SUBURFACE = 4;
	}

	/// <summary>
	/// User rights levels the room code compares with (a higher level means fewer rights): ADMIN is
	/// full access, LOCKED is no access at all.
	/// </summary>
	public static class IUserRightLevel
	{
		public const PermissionLevel ADMIN = PermissionLevel.FullAccess;
		public const PermissionLevel LOCKED = PermissionLevel.None;
	}
}
