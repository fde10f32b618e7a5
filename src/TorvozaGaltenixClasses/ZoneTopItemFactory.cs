/*
 * Builds the zone tree and adds new zone types to it. GetAll makes a ZoneTopItem root and appends
 * one ZoneType per zone_type row. It then hangs each zone row under the type whose name matches
 * the zone's type name. The types must be loaded first, because zones are placed by searching the
 * root's children. CreateChild appends a new, uniquely named zone type under a given node and
 * marks it new and unchanged.
 */
using System;
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.IO;
using System.Windows;
using System.Linq;

namespace Torvoza.Galtenix.Classes
{
    public partial class ZoneTopItemFactory : LevelItemFactory
    {
        public ZoneTopItemFactory(XSharp.__Usual oProject) : base((Project)XSharp.__Usual.ToObject(oProject))
        {
        }

        public override LevelItem CreateChild(params __Usual[] args)
        {
            // Arguments are positional: args[0] is the parent and args[1] the project. A missing
            // argument becomes NIL.
            int nArgs = args != null ? args.Length : 0;
            __Usual oParent = nArgs >= 1 ? args[0] : __Usual._NIL;
            __Usual oProject = nArgs >= 2 ? args[1] : __Usual._NIL;
            // A parent that is not a LevelItem is reported through DebugOutput, and null is
            // returned without adding anything.
            if (!IsInstanceOfUsual(oParent, "_levelitem"))
            {
                DebugOutput("ERROR - unable to add create child. parent is not LevelItem", oParent);
                return null;
            }
            LevelItem oLevelItem = (LevelItem)__Usual.ToObject(oParent);
            ZoneType oNewLevelItem = new ZoneType(0, "", oProject);
            // GetValidChildName receives the localized "new zone type" text as the base for a name
            // that is unique among the parent's children.
            oNewLevelItem.Name = oLevelItem.GetValidChildName(GetLang("LANG_NEW_ZONETYPE"));
            oLevelItem.AppendChild(oNewLevelItem);
            // The flags are set after naming and appending, so the node ends up unchanged and new
            // whatever those calls did. Its first Save then takes the insert path.
            oNewLevelItem.HasChanged = false;
            oNewLevelItem.IsNew = true;
            return oNewLevelItem;
        }

        public override LevelItem GetAll(params __Usual[] args)
        {
            ZoneTopItem oParent = new ZoneTopItem(0, GetLang("LANG_ZONES"), oProject);
            Zone oZone;
            ZoneType oZoneType;
            SQLQuery oQuery;
            ZoneFactory oFactoryZone = new ZoneFactory(oProject);
            ZoneTypeFactory oFactoryZoneType = new ZoneTypeFactory(oProject);
            // Zone types are read first, because placing each zone needs its type already among
            // the root's children.
            oQuery = new SQLQuery(oFactoryZoneType.Query, null, false);
            if (oQuery.Success)
            {
                while (!oQuery.EOF)
                {
                    oZoneType = (ZoneType)oFactoryZoneType.Create(oQuery, oProject);
                    oParent.AppendChild(oZoneType);
                    oQuery.Skip(1);
                }
            }
            else
            {
                // A failed type query returns an empty root, and zones are not read at all.
                oQuery.Close();
                return oParent;
            }
            oQuery.Close();
            oQuery = new SQLQuery(oFactoryZone.Query, null, false);
            if (oQuery.Success)
            {
                while (!oQuery.EOF)
                {
                    oZone = (Zone)oFactoryZone.Create(oQuery, oProject);
                    oZoneType = null;
                    // Linear search over the types for the first name equal to the zone's type
                    // name. The zone has no parent yet, so that name comes from its zone_type
                    // column.
                    foreach (__Usual oChild in oParent.Children)
                    {
                        LevelItem oChildItem = (LevelItem)__Usual.ToObject(oChild);
                        if (StrEquals(oChildItem.Name, oZone.ZoneTypeName))
                        {
                            oZoneType = (ZoneType)oChildItem;
                            break;
                        }
                    }
                    if (oZoneType == null)
                    {
                        // A zone whose type is missing aborts the whole load with an exception
                        // naming the zone and the type. The partly built tree is not returned.
                        oQuery.Close();
                        throw new ApplicationException(String.Format("Unable to get get parent for zone {0}, type {1}", oZone.Name, oZone.ZoneTypeName));
                    }
                    oZoneType.AppendChild(oZone);
                    oQuery.Skip(1);
                }
            }
            else
            {
                // A failed zone query returns the root with its types but no zones.
                oQuery.Close();
                return oParent;
            }
            oQuery.Close();
            return oParent;
        }
    }

} // Torvoza.Galtenix.Classes
