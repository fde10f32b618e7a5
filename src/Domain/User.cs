using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain
{
    /// <summary>
    /// The signed-in database user with the rights the legacy code and the new modules check: one
    /// permission level per module (a lower value grants more) and a level per responsibility.
    /// Loaded by Torvoza.Galtenix.Services.UserBuilder.
    /// </summary>
    public class User : IUser
    {
        private readonly IDictionary<string, PermissionLevel> responsibilities;

        private readonly IDictionary<string, string> responsibilityNames;

        public User(string userName, IDictionary<string, PermissionLevel> responsibilities, IDictionary<string, string> responsibilityNames)
        {
            UserName = userName;
            this.responsibilities = responsibilities;
            this.responsibilityNames = responsibilityNames;
        }

        public string UserName { get; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PasswordHash { get; set; }

        /// <summary>Where <see cref="ChangePassword"/> changes the password (set by the reader that loads the user).</summary>
        public IUserDataPersister DataPersister { get; set; }

        public PermissionLevel AdmRights { get; set; } = PermissionLevel.None;

        public PermissionLevel RoomRights { get; set; } = PermissionLevel.None;

        public PermissionLevel RoomSurfaceTreatmentRights { get; set; } = PermissionLevel.None;

        public PermissionLevel EquipmentRights { get; set; } = PermissionLevel.None;

        public PermissionLevel SystemRights { get; set; } = PermissionLevel.None;

        public PermissionLevel TenderRights { get; set; } = PermissionLevel.None;

        public PermissionLevel ConsignationRights { get; set; } = PermissionLevel.None;

        public PermissionLevel TdbRights { get; set; } = PermissionLevel.None;

        public PermissionLevel ModelStoreRights { get; set; } = PermissionLevel.None;

        public bool IsAdmin => AdmRights == PermissionLevel.FullAccess;

        public bool IsAddonAdmin { get; set; }

        public bool CanSeePrice { get; set; }

        /// <summary>A user with limited room rights may edit only the data-sheet flags in RdsFlags.</summary>
        public bool IsRDSFlagRestricted => RoomRights == PermissionLevel.Limited;

        /// <summary>A user with limited equipment rights may edit only the specification flags in ArticleSpecificationFlags.</summary>
        public bool IsArticleSpecificationFlagRestricted => EquipmentRights == PermissionLevel.Limited;

        public IList<string> RdsFlags { get; set; } = new List<string>();

        public IList<string> ArticleSpecificationFlags { get; set; } = new List<string>();

        public string[] WritableResponsibilitiesForArticles =>
            responsibilities.Where(r => r.Value <= PermissionLevel.Write).Select(r => r.Key).OrderBy(r => r).ToArray();

        /// <summary>
        /// An occurrence and a product are written under their article's responsibility (the legacy
        /// occurrence checks the user's level for the article's responsibility), so the codes are
        /// the articles'.
        /// </summary>
        public string[] WritableResponsibilitiesForOccurrences => WritableResponsibilitiesForArticles;

        public string[] WritableResponsibilitiesForProducts => WritableResponsibilitiesForArticles;

        public Tuple<string, string>[] WritableResponsibilitiesWithNamesForArticles =>
            WritableResponsibilitiesForArticles.Select(r => Tuple.Create(r, responsibilityNames.TryGetValue(r, out var name) ? name : r)).ToArray();

        public bool Has(Permission permission)
        {
            switch (permission)
            {
                case Permission.IsAdmin: return IsAdmin;
                case Permission.ItemWrite: return EquipmentRights.HasWritePermission();
                case Permission.ItemCanSeePrice: return CanSeePrice;
                case Permission.RoomWrite: return RoomRights.HasWritePermission();
                case Permission.TdbRead: return TdbRights.HasReadPermission();
                case Permission.TenderRead: return TenderRights.HasReadPermission();
                case Permission.ConsignationRead: return ConsignationRights.HasReadPermission();
                default: return false;
            }
        }

        /// <summary>
        /// The legacy permission groups: 1 administration, 2 rooms, 3 equipment, 4 tender, 5 surface
        /// treatments, 6 technical database, 7 consignation; any other group (888: always) is allowed.
        /// The user's level in the group must not be above the asked level.
        /// </summary>
        public bool HasPermission(int permissionGroup, int permission)
        {
            switch (permissionGroup)
            {
                case 1: return (int)AdmRights <= permission;
                case 2: return (int)RoomRights <= permission;
                case 3: return (int)EquipmentRights <= permission;
                case 4: return (int)TenderRights <= permission;
                case 5: return (int)RoomSurfaceTreatmentRights <= permission;
                case 6: return (int)TdbRights <= permission;
                case 7: return (int)ConsignationRights <= permission;
                default: return true;
            }
        }

        /// <summary>
        /// Whether the user's level for the responsibility is not above the asked level; a
        /// responsibility the user has no level for grants nothing, an empty one follows the
        /// equipment rights.
        /// </summary>
        public bool HasResponsibilityPermission(string responsibility, int permission)
        {
            if (string.IsNullOrWhiteSpace(responsibility))
                return (int)EquipmentRights <= permission;
            return responsibilities.TryGetValue(responsibility.Trim(), out var level) && (int)level <= permission;
        }

        public bool ChangePassword(string newPassword)
        {
            return DataPersister != null && DataPersister.ChangePassword(newPassword);
        }
    }
}
