/*
 * Builds the table that maps article configuration ids to property ids. It adds one entry per
 * cached article group name, in Position order, then two fixed entries, into a new dictionary on
 * each call.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Integration.Concepts.Syncing;

namespace Torvoza.Galtenix.Addins.Syncing
{
    public class ArticleConfigurationAttributeTranslator : ConfigurationAttributeIdTranslator
    {
        protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
        {
            var afsPropertyNameLookups = new Dictionary<string, string>();

            var afsCounter = 0;
            foreach (var afsGroup in ProjectBase.CurrentInstance.Cache.Items<ArticleGroupName>().OrderBy(x => x.Position).ToList())
            {
                afsCounter++;
                // Keys count from zero and values from one, so the third group by Position gives
                // article_level_2 mapped to afs_3.
                afsPropertyNameLookups.Add($"article_level_{afsCounter - 1}", $"afs_{afsCounter}");
            }

            afsPropertyNameLookups.Add("responsibility", "responsibility_responsibility");
            afsPropertyNameLookups.Add("budget_group", "budget_group_no");
            return afsPropertyNameLookups;
        }
    }
}
