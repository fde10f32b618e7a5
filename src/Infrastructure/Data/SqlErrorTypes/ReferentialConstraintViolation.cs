/*
 * Translates a foreign-key violation (SQLSTATE 23503) into an SqlError with a localized message.
 * The constructor captures the provider's Message and Detail. HandleError then tries these stages
 * in order: a table-pair lookup against ReferentialConstraints, a column-specific "is not present
 * in table" lookup against ForeignKeys, a generic "is not present" pattern, a column-specific "is
 * still referenced" lookup, and a generic "is still referenced" pattern. If none of these match,
 * it returns an unhandled result carrying the raw text. The first stage that matches decides the
 * result, so an earlier stage shadows any later one that would also match.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using Languages;

namespace Infrastructure.Data.SqlErrorTypes
{
    /// <summary>
    /// Each instance serves one exception and changes no state after construction; the two static
    /// lists are shared by all instances and are only read. Every SqlError it returns carries
    /// ErrorCode 23503, and all results except the last fallback are marked HandledError.
    /// </summary>
    internal class ReferentialConstraintViolation : ISqlErrorType
    {
        /// <summary>
        /// The SQLSTATE this handler covers; every SqlError built by HandleError copies it into
        /// ErrorCode.
        /// </summary>
        public const string ErrorCode = "23503";
        /// <summary>
        /// Message and Detail joined with no separator; every regex check runs against this
        /// combined text, and the last fallback returns it verbatim.
        /// </summary>
        private readonly string errorMessage;
        /// <summary>
        /// Detail alone, passed as the third SqlErrorMessage argument by the two column-specific
        /// stages; the generic not-present stage passes the combined text instead.
        /// </summary>
        private readonly string details;

        /// <summary>
        /// Maps a pair of table names to a localized description; the match in HandleError requires
        /// the quoted To name to appear before the quoted From name.
        /// </summary>
        private sealed class ReferentialIntegrityConstraint
        {
            public string From { get; set; }
            public string To { get; set; }
            /// <summary>
            /// A function rather than a string, so Language.GetLang runs each time an error is
            /// handled and uses the language active at that moment, not the one active when the
            /// static list was built.
            /// </summary>
            public Func<string> Description { get; set; }
        }

        /// <summary>
        /// Describes a key column and the table named in the database detail text, with one message
        /// for the not-present form and one for the still-referenced form.
        /// </summary>
        private sealed class ForeignKeyConstraint
        {
            public ForeignKeyConstraint()
            {
                // This default ignores the captured key value; list entries replace it, and the
                // currency entry passes the value into its text.
                MessageOnViolationByInsert = _ => Language.GetLang("LANG_DATA_DELETED");
                // MessageOnViolationByDelete has no setter, so this default is the only
                // still-referenced message any entry can have.
                MessageOnViolationByDelete = () => Language.GetLang("LANG_DATA_REFERENTIAL_VIALOATION");
            }
            /// <summary>
            /// Column name as it appears inside the parentheses of the detail text, for example the
            /// currency in (currency)=(...).
            /// </summary>
            public string Key { get; set; }
            public string InTable { get; set; }
            public Func<string, string> MessageOnViolationByInsert { get; set; }
            public Func<string> MessageOnViolationByDelete { get; }
        }

        /// <summary>
        /// HandleError searches this list in order and the first match wins, so when the text fits
        /// several entries the earlier one decides the description. Self-referencing entries such
        /// as article_func_structure to itself need the name quoted twice. Two entries return
        /// literal text instead of a language lookup, so those texts do not change with the
        /// language.
        /// </summary>
        private static readonly List<ReferentialIntegrityConstraint> ReferentialConstraints = new List<ReferentialIntegrityConstraint>
                {
                    new ReferentialIntegrityConstraint { From = "room", To = "room_function_structure" , Description = () => { return Language.GetLang("LANG_UNABLE_TO_DELETE_LEVEL"); } },
                    new ReferentialIntegrityConstraint { From = "room", To = "standard_room" , Description = () => { return Language.GetLang("LANG_UNABLE_TO_DELETE_STD_ROOM");} },
                    new ReferentialIntegrityConstraint { From = "room_equipment_type", To = "standard_room" , Description = () => {return Language.GetLang("LANG_UNABLE_TO_DELETE_STD_ROOM"); } },
                    new ReferentialIntegrityConstraint { From = "room_function_structure", To = "project" , Description = () => { return Language.GetLang("LANG_UNABLE_TO_DELETE_PROJECT"); } },
                    new ReferentialIntegrityConstraint { From = "occurrence", To = "article", Description = () =>  {return Language.GetLang("LANG_UNABLE_TO_DELETE_ARTICLE_WITH_OCCURRENCE"); } },
                    new ReferentialIntegrityConstraint { From = "article_std_room_quantity", To = "article", Description = () => {return Language.GetLang("LANG_UNABLE_TO_DELETE_ARTICLE_WITH_STD_OCCURRENCE"); } },
                    new ReferentialIntegrityConstraint { From = "article", To = "article_func_structure", Description = () => {return Language.GetLang("LANG_UNABLE_TO_DELETE_ARTICLE_LEVEL"); } },
                    new ReferentialIntegrityConstraint { From = "article_func_structure", To = "article_func_structure", Description = () => { return Language.GetLang("LANG_UNABLE_TO_DELETE_LEVEL"); } },
                    new ReferentialIntegrityConstraint { From = "room_drawing_name", To = "room_name_description", Description = () => { return Language.GetLang("LANG_UNABLE_TO_INSERT_DRAWINGNAME"); } },
                    new ReferentialIntegrityConstraint { From = "room_drawing_name", To = "room_name", Description = () => { return Language.GetLang("LANG_UNABLE_TO_INSERT_DRAWINGNAME"); } },
                    new ReferentialIntegrityConstraint { From = "room_name_description", To = "room_name", Description = () => { return Language.GetLang("LANG_UNABLE_TO_DELETE_ROOMNAME"); } },
                    new ReferentialIntegrityConstraint { From = "article", To = "article_data", Description = () => { return Language.GetLang("LANG_ARTICLE_POSSIBLE_DELETED"); } },
                    new ReferentialIntegrityConstraint { From = "article", To = "article_tender_structure", Description = () => { return Language.GetLang("LANG_ARTICLE_STILL_IN_ARTICLE_TENDER_STRUCTURE"); } },
                    new ReferentialIntegrityConstraint { From = "article_tender_structure", To = "article_tender_structure", Description = () => { return Language.GetLang("LANG_UNABLE_TO_DELETE_LEVEL_WITH_LEVELS"); } },
                    new ReferentialIntegrityConstraint { From = "tender_article", To = "article", Description = () => { return Language.GetLang("LANG_ARTICLE_STILL_IN_TENDER_ARTICLE"); } },
                    new ReferentialIntegrityConstraint { From = "offer", To = "supplier", Description = () => { return Language.GetLang("LANG_SUPPLIER_STILL_HAS_OFFER"); } },
                    new ReferentialIntegrityConstraint { From = "offer", To = "supplier_contact", Description = () => { return Language.GetLang("LANG_SUPPLIER_CONTACT_TO_OFFER"); } },
                    new ReferentialIntegrityConstraint { From = "offered_article", To = "tender_article", Description = () => { return Language.GetLang("LANG_TENDER_ARTICLE_TO_OFFERED_ARTICLE"); } },
                    new ReferentialIntegrityConstraint { From = "agreement", To = "offer", Description = () => { return Language.GetLang("LANG_OFFER_HAS_AGREEMENTS"); } },
                    new ReferentialIntegrityConstraint { From = "tender_order", To = "agreement", Description = () => { return Language.GetLang("LANG_ERROR_AGREEMENTS_STILL_HAVE_ORDERS"); } },
                    new ReferentialIntegrityConstraint { From = "tender_article", To = "tender", Description = () => { return Language.GetLang("LANG_ERROR_TENDER_HAS_ARTICLES"); } },
                    new ReferentialIntegrityConstraint { From = "agreement", To = "tender", Description = () => { return Language.GetLang("LANG_ERROR_TENDER_HAS_AGREEMENTS"); } },
                    new ReferentialIntegrityConstraint { From = "offer", To = "tender", Description = () => { return Language.GetLang("LANG_ERROR_TENDER_HAS_OFFERS"); } },
                    new ReferentialIntegrityConstraint { From = "offered_article", To = "offer", Description = () => { return Language.GetLang("LANG_ERROR_OFFER_HAS_OFFERED_ARTICLES"); } },
                    new ReferentialIntegrityConstraint { From = "offered_article", To = "offered_article", Description = () => { return Language.GetLang("LANG_ERROR_OFFERED_ARTICLE_HAS_ALTERNATIVES"); } },
                    new ReferentialIntegrityConstraint { From = "order_occurrence", To = "agreement_occurrence", Description = () => {return Language.GetLang("LANG_ERROR_AGREEMENT_OCCURRENCE_IN_ORDER"); } },
                    new ReferentialIntegrityConstraint { From = "agreement_occurrence", To = "room", Description = () => { return Language.GetLang("LANG_ERROR_AGREEMENT_OCCURRENCE_IN_ROOM"); } },
                    new ReferentialIntegrityConstraint { From = "agreement_occurrence", To = "offered_article", Description = () => { return Language.GetLang("LANG_ERROR_OFFERED_ARTICLE_IN_AGREEMENT"); } },
                    new ReferentialIntegrityConstraint { From = "agreement_occurrence", To = "occurrence", Description = () => {return Language.GetLang("LANG_DELETE_OCCURRENCE_AFTER_TENDER"); } },
                    new ReferentialIntegrityConstraint { From = "addition_order_occurrence", To = "offered_article", Description = () => { return Language.GetLang("LANG_ERROR_OFFERED_ARTICLE_STILL_IN_ADDITION_ORDER"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_system", To = "tdb_system_classification", Description = () => {return Language.GetLang("LANG_ERROR_STILL_TDB_SYSTEMS"); } },
                    new ReferentialIntegrityConstraint { From = "consignation_equipment", To = "article_individual", Description = () => { return Language.GetLang("LANG_ERROR_INDIVID_IN_CONSIGNATION"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_component", To = "tdb_standard_component", Description = () => { return Language.GetLang("LANG_UNABLE_TO_DELETE_STD_COMPONENT"); } },
                    new ReferentialIntegrityConstraint { From = "offered_article", To = "currency", Description = () => {return Language.GetLang("LANG_INVALID_CURRENCY"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_component", To = "supplier", Description = () => { return Language.GetLang("LANG_SUPPLIER_HAS_TDB_DATA"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_standard_component", To = "supplier", Description = () => { return Language.GetLang("LANG_SUPPLIER_HAS_TDB_DATA"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_component_classification", To = "tdb_component_classification_view_type", Description = () => { return Language.GetLang("LANG_TDB_NO_VIEW"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_file", To = "tdb_contract", Description = () => { return Language.GetLang("LANG_TDB_CONTRACT_STILL_FILES"); } },
                    new ReferentialIntegrityConstraint { From = "supplier_tendergroup_map", To = "supplier_contact", Description = () => { return Language.GetLang("LANG_CONTACT_IN_USE"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_system_component_classification_suggestion", To = "tdb_system_classification", Description = () => { return Language.GetLang("LANG_TDB_CLASSIFICATION_EXISTS"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_system", To = "supplier", Description = () => { return Language.GetLang("LANG_TDB_SUPPLIER_HAS_DATA"); } },
                    new ReferentialIntegrityConstraint { From = "rfp_data_room", To = "room", Description = () => { return Language.GetLang("LANG_ROOM_HAS_RFP"); } },
                    new ReferentialIntegrityConstraint { From = "occurrence", To = "room", Description = () => { return Language.GetLang("LANG_ROOM_HAS_EQUIPMENT"); } },
                    new ReferentialIntegrityConstraint { From = "purchase_occurrence", To = "room", Description = () => { return Language.GetLang("LANG_ROOM_HAS_PURCHASE_OCCURRENCES"); } },
                    new ReferentialIntegrityConstraint { From = "tender_table", To = "article_tender_structure_table", Description = () => { return Language.GetLang("LANG_TENDERGROUP_HAS_TENDER"); } },
                    new ReferentialIntegrityConstraint { From = "consignation_equipment", To = "purchase_occurrence", Description = () => { return Language.GetLang("LANG_OCCURRENCE_IN_CONSIGNATION"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_system", To = "room", Description = () => { return Language.GetLang("LANG_MIDAFEN_SYSTEM_TO_ROOM_REFERENCIAL_INTEGRITY_CHECK"); } },
                    new ReferentialIntegrityConstraint { From = "requirement_relation", To = "requirement_definition", Description = () => { return Language.GetLang("LANG_REQUIREMENT_DEFINITION_TO_RELATION_REFERENCIAL_INTEGRITY_CHECK"); } },
                    new ReferentialIntegrityConstraint { From = "tdb_component", To = "room", Description = () => { return "Det finnes fremdeles komponenter i MIDAFEN koblet til rommet du forsøker å slette!"; } },
                    new ReferentialIntegrityConstraint { From = "conditions", To = "room_function_structure", Description = () => { return "Det finnes fremdeles tilstandsregistreringer tilknyttet denne funksjonen"; } },
                    new ReferentialIntegrityConstraint { From = "tender_priority", To = "article_room_priority", Description = () => {return Language.GetLang("LANG_TENDER_PRIORITY_TO_ROOM_ARTICLE_PRIORITY_REFERENCIAL_INTEGRITY_CHECK"); } },
                    new ReferentialIntegrityConstraint { From = "diagram", To = "room_function_structure", Description = () => {return Language.GetLang("LANG_DIAGRAM_EXISTS_FOR_FUNCTION"); } },
                    new ReferentialIntegrityConstraint { From = "zone_room_map", To = "zone", Description = () => { return Language.GetLang("LANG_ZONE_DOES_NOT_EXIST"); } },
                    new ReferentialIntegrityConstraint { From = "report", To = "report_level", Description = () => { return Language.GetLang("LANG_ERROR_DELETE_REPORT_LEVEL"); } },
                    new ReferentialIntegrityConstraint { From = "tender_occurrence", To = "occurrence", Description = () => { return Language.GetLang("LANG_DELETE_OCCURRENCE_AFTER_TENDER"); } },
                    new ReferentialIntegrityConstraint { From = "occurrence", To = "tender_article", Description = () => { return Language.GetLang("LANG_DELETE_OCCURRENCE_AFTER_TENDER"); } },
                    new ReferentialIntegrityConstraint { From = "article_room_priority", To = "article_std_room_quantity", Description = () => { return Language.GetLang("LANG_MISSING_PRIORITY"); } },
                    new ReferentialIntegrityConstraint { From = "default_offered_article", To = "offered_article_table", Description = () => { return Language.GetLang("LANG_DEFAULT_PRODUCT_IN_USE"); } },
                };

        /// <summary>
        /// Consulted by both column-specific checks; only the not-present check uses the per-entry
        /// message, since the still-referenced check always gets the constructor default.
        /// </summary>
        private static readonly List<ForeignKeyConstraint> ForeignKeys = new List<ForeignKeyConstraint>
                {
                    new ForeignKeyConstraint { Key = "room", InTable = "standard_room", MessageOnViolationByInsert = _ => Language.GetLang("LANG_STD_ROOM_IS_DELETED") },
                    new ForeignKeyConstraint { Key = "currency", InTable = "currency", MessageOnViolationByInsert = value => Language.GetLang("LANG_INVALID_CURRENCY",value)},
                };

        /// <summary>
        /// Only reads Message and Detail from the provider and keeps no reference to it.
        /// </summary>
        public ReferentialConstraintViolation(ISqlExceptionInfoProvider errorInfo)
        {
            // String concatenation treats a null part as empty, so a missing Detail leaves just
            // the Message to match against.
            errorMessage = errorInfo.Message + errorInfo.Detail;
            details = errorInfo.Detail;
        }

        /// <summary>
        /// Returns an SqlError even when no pattern applies, typed UnhandledError in that case.
        /// Each stage sets either Description or ErrorMessage, and only the generic
        /// still-referenced stage sets both.
        /// </summary>
        public SqlError HandleError()
        {
            // Builds one pattern per entry: a quoted To name (or To_table) followed later by a
            // quoted From name (or From_table). For text like update or delete on table "article"
            // violates foreign key constraint ... on table "occurrence", no earlier entry fits, so
            // the occurrence/article entry matches and its description is returned. Both quoted
            // names must lie on one line, because . does not match a newline here.
            var match = ReferentialConstraints.FirstOrDefault(constraint =>
                 Regex.IsMatch(errorMessage, $".*\"(?:{constraint.To}|{constraint.To}_table)\".*\"(?:{constraint.From}|{constraint.From}_table)\".*"));

            // Only Description is set in this result; ErrorMessage is not assigned.
            if (match != null)
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    Description = match.Description(),
                    ErrorType = SqlErrorType.HandledError
                };

            // Not-present check: looks for detail text such as Key (currency)=(NOK) is not present
            // in table "currency", where group 1 captures NOK. This check runs only when no table
            // pair matched.
            var key = ForeignKeys.FirstOrDefault(key => Regex.IsMatch(errorMessage, $".*\\({key.Key}\\)=\\((.*)\\) is not present in table \"{key.InTable}\".*"));
            if (key != null)
            {
                // FirstOrDefault only reports which entry matched, so the same pattern is run
                // again to read the captured value. In the currency example, NOK is passed to
                // LANG_INVALID_CURRENCY, while the standard_room entry ignores the value.
                var regeex = Regex.Match(errorMessage, $".*\\({key.Key}\\)=\\((.*)\\) is not present in table \"{key.InTable}\".*");
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    ErrorMessage = new SqlErrorMessage(key.MessageOnViolationByInsert(regeex.Groups[1].Value), null, details),
                    ErrorType = SqlErrorType.HandledError
                };
            }

            // Catch-all for any key and table in the not-present form; the interpolated pieces are
            // the literal wildcard (?:.*), so column and table names are not checked. Returns the
            // combined text rather than Detail as the third argument.
            if (Regex.IsMatch(errorMessage, $".*\\({"(?:.*)"}\\)=\\((.*)\\) is not present in table \"{"(?:.*)"}\".*"))
            {
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    ErrorMessage = new SqlErrorMessage(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_DATA_DELETED"), errorMessage),
                    ErrorType = SqlErrorType.HandledError
                };
            }

            // Still-referenced check on the same ForeignKeys list, matching text like Key
            // (room)=(7) is still referenced from table "standard_room"; the value is not
            // captured, and the message takes no argument.
            key = ForeignKeys.FirstOrDefault(key => Regex.IsMatch(errorMessage, $".*\\({key.Key}\\)=.*is still referenced from table \"{key.InTable}\".*"));
            if (key != null)
            {
                // MessageOnViolationByDelete is always the constructor default, so this yields
                // LANG_DATA_REFERENTIAL_VIALOATION for every entry.
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    ErrorMessage = new SqlErrorMessage(key.MessageOnViolationByDelete(), null, details),
                    ErrorType = SqlErrorType.HandledError
                };
            }

            // Generic still-referenced form for any key and table, reached when no ForeignKeys
            // entry matched; it sets the same localized text as both Description and the first
            // message argument, with an empty second argument.
            if (Regex.IsMatch(errorMessage, $".*\\({"(?:.*)"}\\)=.*is still referenced from table \"{"(?:.*)"}\".*"))
            {
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    Description = Language.GetLang("LANG_DATA_REFERENTIAL_VIALOATION"),
                    ErrorType = SqlErrorType.HandledError,
                    ErrorMessage = new SqlErrorMessage(Language.GetLang("LANG_DATA_REFERENTIAL_VIALOATION"), string.Empty, errorMessage)
                };
            }

            // Nothing was recognized: the raw combined Message and Detail become the Description,
            // and the type is UnhandledError, the only non-handled outcome of this method.
            return new SqlError
            {
                ErrorCode = ErrorCode,
                Description = errorMessage,
                ErrorType = SqlErrorType.UnhandledError
            };
        }
    }
}
