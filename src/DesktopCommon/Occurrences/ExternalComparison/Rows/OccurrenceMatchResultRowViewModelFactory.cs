/*
 * Builds the row view models of the occurrence comparison list, attaching a status code, message
 * and icon to each row. All statuses are built once per factory in a table keyed by a match result
 * type and a to-be-modeled flag. Each of the three `CreateForPerspective` overloads forms such a
 * key from its input, looks it up, and passes the status fields to a new row. Room and article
 * attribute configurations are read once in the constructor and handed to the two row kinds that
 * accept them.
 */
using Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations;
using Desktop.Common.Perspective;
using Frontend.WPF.Icons;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts;
using Integration.Concepts.Configurations.Providers;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Ifc;
using System;
using System.Collections.Generic;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows
{
    public class OccurrenceMatchResultRowViewModelFactory : IOccurrenceMatchResultRowViewModelFactory
    {
        /// <summary>
        /// Taken once from the provider at construction and reused for every row this instance
        /// builds.
        /// </summary>
        private readonly IAttributeConfiguration ifcRoomConfiguration;
        private readonly IAttributeConfiguration ifcArticleConfiguration;
        /// <summary>
        /// The key pairs a match result type with whether the article is marked to be modeled; the
        /// value is the status shown on the row.
        /// </summary>
        private readonly Dictionary<Tuple<OccurrenceMatchResultType, bool>, OccurrenceMatchStatus> allOccurrenceMatchStatuses;

        public OccurrenceMatchResultRowViewModelFactory(IIfcConfigurationProvider configurationProvider)
        {
            ifcRoomConfiguration = configurationProvider.GetCurrentRoomAttributeConfiguration();
            ifcArticleConfiguration = configurationProvider.GetCurrentArticleAttributeConfiguration();
            // All localized messages and icons are resolved here, once, not per row.
            allOccurrenceMatchStatuses = CreateStatuses();
        }

        public OccurrenceMatchResultRowViewModel CreateForPerspective(IOccurrenceMatchResult occurrenceMatchResult,
            ModuleType perspectiveType)
        {
            // A match result with no planned article is treated as not to be modeled.
            bool toBeModeled = false;
            if(occurrenceMatchResult.PlannedArticle != null)
                toBeModeled = occurrenceMatchResult.PlannedArticle.ToBeModeled;

            var statuskey = new Tuple<OccurrenceMatchResultType, bool>(occurrenceMatchResult.OccurrenceMatchResultType, toBeModeled);
            // For example, a quantity mismatch whose planned article has `ToBeModeled` true forms
            // the key (`OccurrenceQuantityMismatch`, true). That key maps to the quantity-mismatch
            // text joined with the marked-to-be-modeled text, the triangle icon, and the enum's
            // integer value as code. The pair must be a key of the table; the dictionary indexer
            // throws `KeyNotFoundException` for any other pair.
            OccurrenceMatchStatus status = allOccurrenceMatchStatuses[statuskey];

            return new OccurrenceMatchResultRowViewModel(occurrenceMatchResult, ifcRoomConfiguration, ifcArticleConfiguration, status.Code, status.Message, status.Icon, perspectiveType);
        }

        public ExternalOccurrencesOnlyRowViewModel CreateForPerspective(
            IInstanceGroupedForType instanceGroup, ModuleType perspectiveType)
        {
            // Rows holding only external instances do not inspect their input for the key. They
            // always use the fixed pair with false, so every such row gets code 3, the model-only
            // not-marked message and the triangle icon.
            var statuskey = new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_ConnectionToGaltenixMissing, false);
            OccurrenceMatchStatus status = allOccurrenceMatchStatuses[statuskey];
            return new ExternalOccurrencesOnlyRowViewModel(instanceGroup, ifcRoomConfiguration, ifcArticleConfiguration, status.Code, status.Message, status.Icon, perspectiveType);
        }

        public GaltenixOccurrencesOnlyRowViewModel CreateForPerspective(Domain.Occurrence occurrence, ModuleType perspectiveType)
        {
            // The flag is read from the occurrence's article, so `Article` must be set. The result
            // is code 5 with the marked text when the flag is true, or code 11 with the not-marked
            // text and no icon when it is false.
            var statuskey = new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_PositionDataMissing, occurrence.Article.ToBeModeled);
            OccurrenceMatchStatus status = allOccurrenceMatchStatuses[statuskey];
            return new GaltenixOccurrencesOnlyRowViewModel(occurrence, status.Code, status.Message, status.Icon, perspectiveType);
        }

        /// <summary>
        /// A static builder called from the constructor, so every factory instance holds its own
        /// table.
        /// </summary>
        private static Dictionary<Tuple<OccurrenceMatchResultType, bool>, OccurrenceMatchStatus> CreateStatuses()
        {
            // The table has thirteen entries. The two `OccurrenceMatch` entries are identical, so
            // the flag makes no difference for matches. Codes for matches and quantity mismatches
            // are the enum values cast to `int`; the remaining entries use literal codes 3 to 11
            // in table order. Most messages join two localized strings with a single space. The
            // entries with codes 10 and 11 carry a null icon.
            return new Dictionary<Tuple<OccurrenceMatchResultType, bool>, OccurrenceMatchStatus>
            {
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.OccurrenceMatch, true)] = new OccurrenceMatchStatus((int)OccurrenceMatchResultType.OccurrenceMatch, Languages.Language.GetLang("LANG_OK"), IconManager.GetCommonImage("CheckCircle")),
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.OccurrenceMatch, false)] = new OccurrenceMatchStatus((int)OccurrenceMatchResultType.OccurrenceMatch, Languages.Language.GetLang("LANG_OK"), IconManager.GetCommonImage("CheckCircle")),
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.OccurrenceQuantityMismatch, true)] = new OccurrenceMatchStatus((int)OccurrenceMatchResultType.OccurrenceQuantityMismatch, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_QUANTITY_MISMATCH") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_MARKED_WITH_TO_BE_MODELLED"), IconManager.GetCommonImage("ReportProblemTriangle")),
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.OccurrenceQuantityMismatch, false)] = new OccurrenceMatchStatus((int)OccurrenceMatchResultType.OccurrenceQuantityMismatch, Languages.Language.GetLang("LANG_SEVERITY_WRONG_NOT_TO_BE_MODELED"), IconManager.GetCommonImage("ReportProblemTriangle")),
                //Model Only
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_ConnectionToGaltenixMissing, false)] = new OccurrenceMatchStatus(3, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_MODEL_ONLY") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_NOT_MARKED_WITH_TO_BE_MODELLED"), IconManager.GetCommonImage("ReportProblemTriangle")),
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_UnidentifiableRoom, true)] = new OccurrenceMatchStatus(4, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_MODEL_ONLY_UNIDENTIFIABLE_ROOM") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_MARKED_WITH_TO_BE_MODELLED"), IconManager.GetCommonImage("ReportProblemTriangle")),
                //Galtenix Only
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_PositionDataMissing, true)] = new OccurrenceMatchStatus(5, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_GALTENIX_ONLY") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_MARKED_WITH_TO_BE_MODELLED"), IconManager.GetCommonImage("Remove")),
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_ConnectionToGaltenixMissing, true)] = new OccurrenceMatchStatus(6, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_MODEL_ONLY") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_MARKED_WITH_TO_BE_MODELLED"), IconManager.GetCommonImage("Remove")),

                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_UnidentifiableArticle, false)] = new OccurrenceMatchStatus(7, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_MODEL_ONLY_UNIDENTIFIABLE_ARTICLE"), IconManager.GetCommonImage("Remove")),
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_MatchedNonRoom, true)] = new OccurrenceMatchStatus(8, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_NON_ROOM_MATCH") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_MARKED_WITH_TO_BE_MODELLED"), IconManager.GetCommonImage("Remove")),

                //Not Modeled
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_UnidentifiableRoom, false)] = new OccurrenceMatchStatus(9, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_MODEL_ONLY_UNIDENTIFIABLE_ROOM") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_NOT_MARKED_WITH_TO_BE_MODELLED"), IconManager.GetCommonImage("Remove")),
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_MatchedNonRoom, false)] = new OccurrenceMatchStatus(10, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_NON_ROOM_MATCH") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_NOT_MARKED_WITH_TO_BE_MODELLED"), null),
                [new Tuple<OccurrenceMatchResultType, bool>(OccurrenceMatchResultType.NoOccurrenceMatch_PositionDataMissing, false)] = new OccurrenceMatchStatus(11, Languages.Language.GetLang("LANG_OCCURRENCE_MATCH_STATUS_GALTENIX_ONLY") + " " + Languages.Language.GetLang("LANG_THE_ITEM_IS_NOT_MARKED_WITH_TO_BE_MODELLED"), null),
            };
        }
    }
}
