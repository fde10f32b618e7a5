/*
 * Turns a PostgreSQL unique violation (SQLSTATE 23505) into a SqlError of type HandledError. The
 * constructor pulls the conflicting value out of the exception detail. HandleError takes the last
 * quoted name in the message and picks the first table entry whose key occurs inside it, returning
 * that entry's localized description, some with the value appended. With no match it returns the
 * generic duplicate-key message carrying the raw message and the value.
 */
using Languages;
using System;
using System.Collections.Generic;
using System.Linq;
using static System.NetNextShims;
using System.Text.RegularExpressions;

namespace Infrastructure.Data.SqlErrorTypes
{
    using static StringComparer;

    internal class DuplicateKeyViolation : ISqlErrorType
    {
        public const string ErrorCode = "23505";
        /// <summary>
        /// Greedy, so a detail "Key (no)=(A-12) already exists." captures A-12, which is the text
        /// between "=(" and the last ")" before "already exists".
        /// </summary>
        private const string DetailPattern = @"=\((.*)\) already exists";

        private readonly string errorMessage;
        /// <summary>
        /// Null unless the detail matched; handlers that concatenate it then append nothing after
        /// the space.
        /// </summary>
        private readonly string detail;

        public DuplicateKeyViolation(ISqlExceptionInfoProvider errorInfo)
        {
            errorMessage = errorInfo.BaseMessage;
            // If the detail is missing or does not match, detail stays null and handlers that
            // append it add nothing.
            var match = Regex.Match(errorInfo.Detail ?? string.Empty, DetailPattern);
            if (match.Success)
                detail = match.Groups[1].Value;
        }

        /// <summary>
        /// Keys are fragments of constraint or index names matched by substring, not by equality,
        /// so the ordinal comparer only governs duplicate keys in the initializer.
        /// </summary>
        private static readonly Dictionary<string, Func<string, string>> ErrorDescPerTableName = new Dictionary<string, Func<string, string>>(Ordinal)
        {
            ["tdb_component_relation"] = detail => Language.GetLang("LANG_ERROR_INSERT_TDB_RELATION"),
            ["tdb_system_relation"] = detail => Language.GetLang("LANG_ERROR_INSERT_TDB_RELATION"),
            ["tdb_component_no"] = detail => Language.GetLang("LANG_ERROR_UPDATE_TDB_COMPONENT_NUMBER"),
            ["tdb_system_system_number"] = detail => Language.GetLang("LANG_ERROR_UPDATE_TDB_SYSTEM_NUMBER"),
            ["tdb_standard_component_classification"] = detail => Language.GetLang("LANG_CLASSIFICATION_ALREADY_ADDED_TO_STANDARD_COMPONENT"),
            ["supplier_organization_no"] = detail => Language.GetLang("LANG_DUPLICATE_SUPPLIER_ORGANIZATION_NO"),
            ["tdb_folder_file_map_folder_id"] = detail => Language.GetLang("LANG_DUPLICATE_TDB_FILE"),
            ["tdb_component_file_map"] = detail => "Du kan ikke knytte samme fil til samme komponent/system flere ganger",
            ["tdb_system_file_map"] = detail => "Du kan ikke knytte samme fil til samme komponent/system flere ganger",
            ["std_room_function_number"] = detail => Language.GetLang("LANG_DUPLICATE_TEMPLATE_CODE_FOUND"),
            ["occurrence_quantity_id_room_id_article_id_key"] = detail => Language.GetLang("LANG_DUPLICATE_SUB_IN_ROOM"),
            ["system_number_key"] = detail => Language.GetLang("LANG_ERROR_UPDATE_TDB_SYSTEM_NUMBER"),
            ["classification_entry"] = detail => Language.GetLang("LANG_DUPLICATE_CLASSIFICATION_ENTRY_CODE_FOUND"),
            ["room_arcitect_no_idx"] = detail => Language.GetLang("LANG_ARCHITECT_NO_MUST_BE_UNIQUE") + " " + detail,
            ["article_level_id_key"] = detail => Language.GetLang("LANG_ARTICLE_WITH_SAME_SERIAL_EXISTS"),
            ["occurrence_classification_number_key"] = detail => Language.GetLang("LANG_DUPLICATE_OCCURRENCE_KEY") + " " + detail,
        };

        public SqlError HandleError()
        {
            // The leading greedy .* makes the group the text between the last two quotes. So
            // 'violates unique constraint "supplier_organization_no_key"' yields
            // supplier_organization_no_key. With no quotes the group is empty and no key matches.
            var tableName = Regex.Match(errorMessage, @".*\""(.*)\""").Groups[1].Value;
            var descPerTableName = ErrorDescPerTableName
                .Where(entry => tableName.Contains(entry.Key, StringComparison.Ordinal))
                .Select(entry => entry.Value)
                .FirstOrDefault();

            // A matching entry gives only a Description; no SqlErrorMessage is set in this case.
            if (descPerTableName != null)
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    Description = descPerTableName(detail),
                    ErrorType = SqlErrorType.HandledError
                };
            // Shows the generic text with the whole database message as the second line and the
            // extracted value, possibly null, as detail.
            return new SqlError
            {
                ErrorCode = ErrorCode,
                ErrorMessage = new SqlErrorMessage(Language.GetLang("LANG_DUPLICATE_KEY"), errorMessage, detail),
                ErrorType = SqlErrorType.HandledError
            };
        }
    }
}
