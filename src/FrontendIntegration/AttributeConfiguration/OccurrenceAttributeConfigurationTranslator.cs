using System;
using System.Collections.Generic;
using System.Linq;
using Domain.DynGui;
using Integration.Concepts.Syncing;

namespace Frontend.Integration.AttributeConfiguration
{
    public class OccurrenceAttributeConfigurationTranslator : ConfigurationAttributeIdTranslator
    {
        private readonly IDynGuiModelProvider modelProvider;
        private IReadOnlyDictionary<string, string> translatedIdsDictionary;

        public OccurrenceAttributeConfigurationTranslator(IDynGuiModelProvider modelProvider)
        {
            this.modelProvider = modelProvider;
        }

        /// <summary>
        /// The dictionary is built on the first call and reused after that, so later changes to the
        /// data models are not picked up.
        /// </summary>
        protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
        {
            return translatedIdsDictionary ?? (translatedIdsDictionary = BuildTranslateIdsDictionary());
        }

        private IReadOnlyDictionary<string, string> BuildTranslateIdsDictionary()
        {
            // Keys are matched case-insensitively: "Owner" and "OWNER" both map to "owner_name".
            var translatedIdsDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                                          {
                                              { "owner", "owner_name" },
                                              { "priority", "priority_priority" },
                                              { "article_name", "article_id_name" },
                                              { "article_func_no", "article_id_article_func_no" },
                                              { "bim_id", "article_id_bim_id" },
                                              { "price_reference", "article_id_price_reference" },
                                              { "bip", "article_id_bip" },
                                              { "in_procurement", "to_tender" },
                                              { "responsibility", "article_id_responsibility_responsibility" }
                                          };

            // Occurrence fields join their numbers with no separator in the key but with
            // underscores in the value. For example, flag 1, group 2, element 3, field 4 gives
            // "dyn_article_1234" → "occurrence_data_1_2_3_4". The joined numbers can repeat a key
            // (flag 1, group 12 and flag 11, group 2); the first field keeps it.
            foreach (var field in modelProvider.OccurrenceDataModel.Flags.SelectMany(f => f.Groups).SelectMany(g => g.GroupElements).SelectMany(e => e.Fields).ToList())
            {
                translatedIdsDictionary.TryAdd($"dyn_article_{field.FlagNumber}{field.GroupNumber}{field.GroupElementNumber}{field.FieldNumber}", $"occurrence_data_{field.FlagNumber}_{field.GroupNumber}_{field.GroupElementNumber}_{field.FieldNumber}");
            }

            // Article keys share the "dyn_article_" form with occurrence keys: where an occurrence
            // field has the key already, it keeps it.
            foreach (var field in modelProvider.ArticleDataModel.Flags.SelectMany(f => f.Groups).SelectMany(g => g.GroupElements).SelectMany(e => e.Fields).ToList())
            {
                translatedIdsDictionary.TryAdd($"dyn_article_{field.FlagNumber}{field.GroupNumber}{field.GroupElementNumber}{field.FieldNumber}", $"article_id_dyn_article_{field.FlagNumber}{field.GroupNumber}{field.GroupElementNumber}{field.FieldNumber}");
            }

            return translatedIdsDictionary;
        }
    }
}
