/*
 * Builds the id translation table that the base ConfigurationAttributeIdTranslator uses for
 * article attributes. It has one numbered entry per cached ArticleGroupName plus two fixed
 * mappings.
 */
using Infrastructure;
using Domain;
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Syncing;


namespace Frontend.Integration.AttributeConfiguration
{
    public class ArticleConfigurationAttributeTranslator : ConfigurationAttributeIdTranslator
    {
        private readonly IItemCache itemCache;



        public ArticleConfigurationAttributeTranslator(IItemCache itemCache)
        {
            this.itemCache = itemCache;
        }



        protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
        {
            var result = new Dictionary<string, string>();

            var articleGroupNames = itemCache.Items<ArticleGroupName>().OrderBy(x => x.Position).ToList();
            var i = 0;
            foreach(var groupName in articleGroupNames)
            {
                i++;
                // Keys are zero-based and values one-based, so three groups give article_level_0
                // to afs_1, article_level_1 to afs_2 and article_level_2 to afs_3. Only the group
                // count affects the entries, so the Position ordering does not change the result.
                result.Add($"article_level_{i-1}", $"afs_{i}");
            }

            result.Add("responsibility", "responsibility_responsibility");
            result.Add("budget_group", "budget_group_no");

            return result;
        }

    }
}
