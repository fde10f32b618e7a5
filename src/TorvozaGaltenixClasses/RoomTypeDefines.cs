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

namespace Torvoza.Galtenix.Classes
{
	// The names the legacy classes give to levels of the user's rights (Domain.PermissionLevel:
	// 1 full access, 2 write, 3 limited, 4 read, 5 none; a lower level means more rights).

	public static class XRight
	{
		public const PermissionLevel RS_EDIT = PermissionLevel.Write;
	}

	public static class UserAccessRights
	{
		public const PermissionLevel readOnly = PermissionLevel.Read;
	}

	public static class RoomRights
	{
		public const PermissionLevel Edit = PermissionLevel.Write;
		public const PermissionLevel Read = PermissionLevel.Read;
	}

	public static class EquipmentRights
	{
		public const PermissionLevel Edit = PermissionLevel.Write;
		/// <summary>Limited access: standard (template) equipment may be edited within the user's responsibilities.</summary>
		public const PermissionLevel PPMStandard = PermissionLevel.Limited;
	}

	public static class TdbRights
	{
		public const PermissionLevel TDB_PROJECT_ADMIN = PermissionLevel.FullAccess;
	}

	public static class ResponsibilityPermission
	{
		public const int Edit = (int)PermissionLevel.Write;
	}

	/// <summary>The permission groups of User.HasPermission.</summary>
	public static class PermissionTriada
	{
		/// <summary>The technical database (TDB) group.</summary>
		public const int Layout = 6;
	}
}
