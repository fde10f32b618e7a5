/*
 * Zone logs that open their records through the project's RFP window cache and can be limited to
 * one zone. For a Zone not already restricted, it adds a condition on both zone_type and zone,
 * labelled "type - name". It returns true for any Zone and false otherwise.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class ZoneLog : LogRecordManagerSimpleLogs
    {
        public override Domain.DynGui.WindowCache WindowCache
        {
            get
            {
                return oProject.RFPWindowCache;
            }
        }
        public override bool LimitToObject(
            Object oLimitToObject,
            SearchViewWindowResult oRestriction,
            bool lRestrictionAdded)
        {
            if (XSharp.RT.Functions.IsInstanceOfUsual(oLimitToObject, (string)global::h._zone))
            {
                if (!lRestrictionAdded)
                {
                    Zone oZone = (Zone)oLimitToObject;
                    oRestriction.AddWhereCondition("AND", "zone_type=? AND zone=?", new __Array(new __Usual[] { oZone.ZoneTypeName, oZone.Name }), Languages.Language.GetLang("LANG_GROUP"), Languages.Language.GetLang("LANG_SEARCH_EQUALS"), oZone.ZoneTypeName + " - " + oZone.Name);
                }
                return true;
            }
            else return false;
        }
    }
}
