/*
 * Turns a database check-constraint failure into an SqlError. The constructor joins the provider's
 * message and detail, then trims that text. HandleError then looks for a known constraint name, in
 * double quotes, inside the trimmed text. A match gives a handled error with the mapped message;
 * otherwise the trimmed text is passed on as an unhandled error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Infrastructure.Data.SqlErrorTypes
{
    internal class CheckConstraintViolation : ISqlErrorType
    {
        /// <summary>
        /// Key under which the base handler's error-type table registers this class, compared
        /// ordinally with the provider's code.
        /// </summary>
        public const string ErrorCode = "23514";

        /// <summary>
        /// Trimmed message and detail text, set once in the constructor and searched by
        /// HandleError.
        /// </summary>
        private readonly string errorMessage;

        public CheckConstraintViolation( ISqlExceptionInfoProvider errorInfo )
        {
            var message = errorInfo.Message + " " + errorInfo.Detail;
            var prefixTemplate = "Error while executing the query;";

            // Drops the prefix plus the one character after it. For example, message "Error while
            // executing the query; X" with detail "Y CONTEXT: Z" becomes "X Y CONTEXT: Z".
            message = message.StartsWith( prefixTemplate, StringComparison.Ordinal )
                ? message.Substring( prefixTemplate.Length + 1 )
                : message
                ;

            if( message.Contains( "CONTEXT:", StringComparison.Ordinal ) )
            {
                // Cuts off the context part together with the character just before it, so the
                // example above ends as "X Y".
                message = message.Substring( 0, message.IndexOf( "CONTEXT:", StringComparison.Ordinal ) - 1 );
            }

            errorMessage = message;
        }

        public SqlError HandleError()
        {
            // The quotes around the name make only a whole quoted constraint name match, not a
            // name buried inside a longer one. Values are delegates, so only the chosen entry's
            // text is looked up.
            var detailsMessage = CheckConstraints.Where( check => errorMessage.Contains( "\"" + check.Key + "\"", StringComparison.Ordinal ) ).Select( check => check.Value ).FirstOrDefault();

            if( detailsMessage != null )
            {
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    ErrorMessage = new SqlErrorMessage( detailsMessage() ),
                    ErrorType = SqlErrorType.HandledError
                };
            }

            // Unknown constraints keep the trimmed database text as the message.
            return new SqlError
            {
                ErrorCode = ErrorCode,
                ErrorMessage = new SqlErrorMessage( errorMessage ),
                ErrorType = SqlErrorType.UnhandledError
            };
        }

        /// <summary>
        /// Maps exact constraint names, compared ordinally, to message factories. Several names
        /// share one message, and two return fixed English text instead of a language lookup.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> CheckConstraints = new Dictionary<string, Func<string>>( StringComparer.Ordinal )
        {
            {"tender_article_evaluation_matrix_criteria_weight", () => Languages.Language.GetLang("LANG_WEIGHT_BETWEEN_0_1") },
            {"evaluation_matrix_criteria_weight_check", () => Languages.Language.GetLang("LANG_WEIGHT_BETWEEN_0_1") },
            {"offered_article_price", () => Languages.Language.GetLang("LANG_POSITIVE_PRICE") },
            {"rfp_field_gui_char", () => "Numeric number format must formated in one of the following ways: {9,9} or {9} where 9 is any numeric character" },
            {"num_gui_char", () => "Numeric number format must formated in one of the following ways: {9,9} or {9} where 9 is any numeric character" },
            {"room_check2", () => Languages.Language.GetLang("LANG_ROOM_CHECK2_TRIGGERED") },
            {"room_programmed_sqm_check", () => Languages.Language.GetLang("LANG_AREAS_AND_MEASURMENTS_CANNOTBE_NEGATIVE") },
            {"room_sqm_sqm_check", () => Languages.Language.GetLang("LANG_AREAS_AND_MEASURMENTS_CANNOTBE_NEGATIVE") },
            {"room_actual_sqm_check", () => Languages.Language.GetLang("LANG_AREAS_AND_MEASURMENTS_CANNOTBE_NEGATIVE") },
            {"room_treatment_circumference_check", () => Languages.Language.GetLang("LANG_AREAS_AND_MEASURMENTS_CANNOTBE_NEGATIVE") },
            {"room_treatment_height_check", () => Languages.Language.GetLang("LANG_AREAS_AND_MEASURMENTS_CANNOTBE_NEGATIVE") },
            {"room_wall_area_deduction_check", () => Languages.Language.GetLang("LANG_AREAS_AND_MEASURMENTS_CANNOTBE_NEGATIVE") },
            {"report_check", () => Languages.Language.GetLang("LANG_REPORT_CHECK_TRIGGERED") },
            {"room_or_system_not_null", () => Languages.Language.GetLang("LANG_OCCURRENCE_MUST_HAVE_ROOM_OR_SYSTEM") },
            {"classification_type_check", () => Languages.Language.GetLang("LANG_CLASSIFICATION_TYPE_MUST_BE_SYSTEM_OR_TYPE_CLASSIFICATION") },
            {"classification_type_number_giving_classification_rule", () => Languages.Language.GetLang("LANG_NUMBER_GIVING_CLASSIFICATION_RULE" )},
            {"article_all_price_check", () => Languages.Language.GetLang("LANG_PRICE_MUST_BE_POSITIVE")},
        };
    }
}
