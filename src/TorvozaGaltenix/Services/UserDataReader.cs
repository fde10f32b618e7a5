using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Data;

namespace Torvoza.Galtenix.Services
{
    /// <summary>
    /// Reads a user's rights from the database: the row of user_rights (a level per module) and
    /// the levels per responsibility in user_responsibility.
    /// </summary>
    public class UserDataReader
    {
        private readonly ISqlExecuter executer;

        public UserDataReader(ISqlExecuter executer)
        {
            this.executer = executer;
        }

        /// <summary>Null when the user has no rights row in this database.</summary>
        public User Read(string userName)
        {
            var rights = executer.Query("SELECT * FROM user_rights WHERE username = :username").Arg("username", userName).ExecuteQuery();
            if (!rights.Success || rights.RowCount == 0)
                return null;
            var row = rights.First();

            var levels = new Dictionary<string, PermissionLevel>();
            var names = new Dictionary<string, string>();
            var responsibilities = executer.Query(
                    "SELECT ur.responsibility, ur.rights, r.name FROM user_responsibility ur LEFT JOIN responsibility r ON r.code = ur.responsibility WHERE ur.username = :username")
                .Arg("username", userName).ExecuteQuery();
            foreach (var r in responsibilities)
            {
                var code = DBUtil.FromDbString(r["responsibility"]).Trim();
                levels[code] = (PermissionLevel)Convert.ToInt32(r["rights"]);
                names[code] = DBUtil.FromDbString(r["name"]);
            }

            return new User(userName, levels, names)
            {
                FirstName = DBUtil.FromDbString(row["first_name"]),
                LastName = DBUtil.FromDbString(row["last_name"]),
                DataPersister = new UserDataPersister(executer),
                AdmRights = Level(row["adm_rights"]),
                RoomRights = Level(row["room_rights"]),
                RoomSurfaceTreatmentRights = Level(row["room_surface_treatment_rights"]),
                EquipmentRights = Level(row["equipment_rights"]),
                SystemRights = Level(row["system_rights"]),
                TenderRights = Level(row["tender_rights"]),
                ConsignationRights = Level(row["consignation_rights"]),
                TdbRights = Level(row["tdb_rights"]),
                ModelStoreRights = Level(row["model_store_rights"]),
                IsAddonAdmin = row["is_addon_admin"] is true,
                CanSeePrice = row["can_see_price"] is true,
                RdsFlags = Flags(row["rds_flags"]),
                ArticleSpecificationFlags = Flags(row["article_specification_flags"]),
            };
        }

        private static PermissionLevel Level(object value) => value == null || value == DBNull.Value ? PermissionLevel.None : (PermissionLevel)Convert.ToInt32(value);

        /// <summary>The flag numbers are stored comma-separated.</summary>
        private static IList<string> Flags(object value) =>
            DBUtil.FromDbString(value).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
    }
}
