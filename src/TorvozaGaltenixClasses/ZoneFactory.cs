/*
 * Turns rows of the zone table into Zone nodes, with the rows ordered by zone type and then by
 * name.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
    public partial class ZoneFactory : LevelItemFactory
    {
        public ZoneFactory(XSharp.__Usual oProject) : base((Project)XSharp.__Usual.ToObject(oProject))
        {
        }

        public override string Query
        {
            get
            {
                return "SELECT * FROM zone ORDER BY zone_type, name";
            }
        }

        public override LevelItem Create(SQLQuery oQuery, Project oProject)
        {
            // The zone gets id 0 and its name from the row. The zone type passed is "", which Load
            // replaces from the zone_type column. IsNew is cleared so that Save updates the row
            // instead of inserting it.
            Zone oLevelItem = new Zone(0, FromDBToString(oQuery.FieldGetByName("name")), "", this.oProject);
            oLevelItem.IsNew = false;
            oLevelItem.Load(oQuery);
            return oLevelItem;
        }
    }

} // Torvoza.Galtenix.Classes
