/*
 * Turns zone_type rows into ZoneType nodes and adds new zones under a zone type. A new zone is
 * given a unique localized name and a generated colour. It is then marked new and unchanged, so
 * its first Save inserts it.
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
    public partial class ZoneTypeFactory : LevelItemFactory
    {
        public ZoneTypeFactory(XSharp.__Usual oProject) : base((Project)XSharp.__Usual.ToObject(oProject))
        {
        }

        public override string Query
        {
            get
            {
                return "SELECT * FROM zone_type ORDER BY name";
            }
        }

        public override LevelItem Create(SQLQuery oQuery, Project oProject)
        {
            // The id comes from the row's id column.
            ZoneType oLevelItem = new ZoneType(FromDBToInt(oQuery.FieldGetByName("id")), FromDBToString(oQuery.FieldGetByName("name")), this.oProject);
            // Clearing IsNew marks the node as already stored, so Save does not insert it again.
            oLevelItem.IsNew = false;
            oLevelItem.Load(oQuery);
            return oLevelItem;
        }

        public override LevelItem CreateChild(params __Usual[] args)
        {
            // Only args[0] is read, as the parent zone type. A missing argument becomes NIL and
            // fails the check below.
            int nArgs = args != null ? args.Length : 0;
            __Usual oParent = nArgs >= 1 ? args[0] : __Usual._NIL;
            if (!IsInstanceOfUsual(oParent, "_levelitem"))
            {
                DebugOutput("ERROR - unable to add create child. parent is not LevelItem", oParent);
                return null;
            }
            // The parent is cast to ZoneType, so another kind of LevelItem passes the check above
            // but throws here.
            ZoneType oLevelItem = (ZoneType)__Usual.ToObject(oParent);
            Zone oNewLevelItem = new Zone(0, "", oLevelItem.Name, oProject);
            // The base name is the localized "new" and "group" texts joined by a space, made
            // unique among the type's children.
            oNewLevelItem.Name = oLevelItem.GetValidChildName(GetLang("LANG_NEW") + " " + GetLang("LANG_GROUP"));
            // The colour is generated before saving, so the INSERT stores a colour instead of
            // leaving it to be filled on first read.
            oNewLevelItem.GenerateColor();
            oLevelItem.AppendChild(oNewLevelItem);
            // Set after appending, so the zone ends up new and unchanged, as a zone type does in
            // ZoneTopItemFactory.
            oNewLevelItem.HasChanged = false;
            oNewLevelItem.IsNew = true;
            return oNewLevelItem;
        }
    }

} // Torvoza.Galtenix.Classes
