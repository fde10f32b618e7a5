using System.Collections.Generic;
using System.Linq;
using Domain.DynGui;
using Integration.Concepts.Syncing;

namespace Torvoza.Galtenix.Addins.Syncing
{
    public class OccurrenceAttributeConfigurationTranslator : ConfigurationAttributeIdTranslator
    {
        private readonly IWindowCacheProvider windowCacheProvider;

        public OccurrenceAttributeConfigurationTranslator(IWindowCacheProvider windowCacheProvider)
        {
            this.windowCacheProvider = windowCacheProvider;
        }

        protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
        {
            // Stored ids are matched without regard to case.
            var idLookups = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
            {
                { "owner", "owner_name" },
                { "priority", "priority_priority" },
                { "article_name", "article_id_name" },
                { "article_func_no", "article_id_article_func_no" },
                { "bim_id", "article_id_bim_id" },
                { "price_reference", "article_id_price_reference" },
                { "bip", "article_id_bip" },
                { "in_procurement", "to_tender" },
                { "responsibility", "article_id_responsibility_responsibility" },
            };

            // Instance fields become occurrence_data ids, with an underscore between the numbers,
            // e.g. flag 1, group 2, element 3, field 4 gives dyn_article_1234 to
            // occurrence_data_1_2_3_4.
            foreach (var dynAttribute in this.windowCacheProvider.ArticleInstanceWindowCache.Flags.SelectMany(f => f.Groups).SelectMany(g => g.GroupElements).SelectMany(e => e.Fields).ToList())
            {
                // The key joins the numbers with no separator, so flag 1 and group 12 gives the
                // same key as flag 11 and group 2; the first field keeps it.
                idLookups.TryAdd(
                    $"dyn_article_{dynAttribute.FlagNo}{dynAttribute.GroupNo}{dynAttribute.GroupElementNo}{dynAttribute.FieldNo}",
                    $"occurrence_data_{dynAttribute.FlagNo}_{dynAttribute.GroupNo}_{dynAttribute.GroupElementNo}_{dynAttribute.FieldNo}");
            }

            // Type fields use the same key pattern as the instance fields. If a key from the first
            // loop appears again here, the instance field keeps it.
            foreach (var dynAttribute in this.windowCacheProvider.ArticleTypeWindowCache.Flags.SelectMany(f => f.Groups).SelectMany(g => g.GroupElements).SelectMany(e => e.Fields).ToList())
            {
                // The mapped id keeps the joined numbers and adds the article_id prefix.
                idLookups.TryAdd(
                    $"dyn_article_{dynAttribute.FlagNo}{dynAttribute.GroupNo}{dynAttribute.GroupElementNo}{dynAttribute.FieldNo}",
                    $"article_id_dyn_article_{dynAttribute.FlagNo}{dynAttribute.GroupNo}{dynAttribute.GroupElementNo}{dynAttribute.FieldNo}");
            }

            return idLookups;
        }
    }
}
