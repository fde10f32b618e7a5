/*
 * Returns a new fixed table of four room level ids. The two function planner areas map to plain
 * area ids, while the factor and the aqtual sum map to ids held as constants on two mapper
 * classes.
 */
using System.Collections.Generic;
using Domain;
using Integration.Concepts.Syncing;

namespace Torvoza.Galtenix.Addins.Syncing
{
    public class RoomLevelConfigurationAttributeTranslator : ConfigurationAttributeIdTranslator
    {
        protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
        {
            return new Dictionary<string, string>()
            {
                { "function_planner_gross_area", "gross_area" },
                { "function_planner_net_area", "net_area" },
                { "function_planner_gross_net_factor", RoomLevelMapper.GrossNetFactorPropertyId },
                { "sum_aqtual", RoomLevelPropertyMapper.SumRoomDesignedNetAreaPropertyId },
            };
        }
    }
}
