/*
 * Turns a database exception raised with code P0001 into a user-facing SqlError. The constructor
 * keeps the exception's base message and detail along with a read executer. HandleError then takes
 * a number from the end of the message, looks it up in a static table of handlers, and calls the
 * match with the message, detail and executer. Most handlers return only a localized text; some
 * also pass the raw message or detail through, and code 117 queries the database. A number without
 * an entry falls back to the raw message and detail, and every result carries code P0001 and type
 * CustomError.
 */
using Infrastructure.Extensions;
using JetBrains.Annotations;
using Languages;
using System;
using System.Collections.Generic;
using System.Linq;
using static System.NetNextShims;


namespace Infrastructure.Data.SqlErrorTypes
{
    using Infrastructure.Extensions;


    [UsedImplicitly]
    internal class CustomExceptionHandler : ISqlErrorType
    {
        /// <summary>
        /// PostgreSQL's SQLSTATE for an exception raised without a code of its own; it is copied
        /// into every SqlError this class returns.
        /// </summary>
        public const string ErrorCode = "P0001";

        /// <summary>
        /// Read only by HandleError, which parses the application number from it and passes it to
        /// the chosen handler as baseMsg.
        /// </summary>
        private readonly string errorMessage;
        private readonly string detailMessage;
        /// <summary>
        /// Handed to every handler, but only the 117 handler uses it, to query the database while
        /// the error is being built.
        /// </summary>
        private readonly ISqlReadExecuter executer;

        public CustomExceptionHandler(ISqlExceptionInfoProvider errorInfo, ISqlReadExecuter executer)
        {
            errorMessage = errorInfo.BaseMessage;
            detailMessage = errorInfo.Detail;
            this.executer = executer;
        }

        /// <summary>
        /// Keys are the numbers ExtractErrorCode returns, and order in the initializer does not
        /// matter for lookup. Because entries are set with the indexer, a key written twice keeps
        /// the later handler instead of throwing.
        /// </summary>
        private static readonly Dictionary<int, ErrorHandler> ErrorCodes = new Dictionary<int, ErrorHandler>
        {
            [100] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_LEVEL_HAS_SUB_LEVELS"), null, null),
            [101] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_LEVEL_BELOW_MAX_LEVEL_LIMIT"), null, null),
            [102] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_LEVEL_NOT_FOUND"), null, null),
            [103] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ROOM_NOT_FOUND"), null, null),
            [104] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_INVALID_RFP_TYPE"), null, null),
            [105] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_RFP_NOT_CREATED_FOR_ROOM"), null, null),
            [106] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_INVALID_RFP_STATE"), null, null),
            [107] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_INVALID_ROOM_TYPE"), null, null),
            [108] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ROOM_IS_DEACTIVATED"), null, null),
            [109] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_LEVELS_HAS_ROOMS"), null, null),
            [110] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_LEVEL_DEPTH_HAS_LEVELS"), null, null),

            [120] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ROOM_RENUMBERING_NOT_ALLOWED"), null, null),
            [121] = (baseMsg, detailMsg, _) => new SqlErrorMessage("There were too many rooms in the same department/function", null, null),

            [130] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_USER_IS_MISSING_RDS_PERMISSION"), null, null),

            [210] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_210"), null, null),
            [211] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_211"), null, null),
            [212] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_212"), null, null),
            [215] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_215"), null, null),
            [216] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_216"), null, null),
            [218] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_218"), null, null),

            [300] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ARTICEL_LEVEL_HAS_SUB_LEVELS"), null, null),
            [301] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_LEVEL_BELOW_MAX_LEVEL_LIMIT"), null, null),
            [302] = (basemsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ITEM_GROUP_NOT_FOUND"), null, null),
            [320] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_320"), null, null),

            [304] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_WRONG_EQUIPMENTLIST_TYPE"), null, null),
            [309] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ARTICEL_LEVEL_HAS_ARTICLE"), null, null),
            [310] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_CANNOT_ADD_PARENT_ITEM_AS_SUB_ON_ITS_OWN_CHILDREN"), null, null),
            [311] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_SUB_ARTICLE_SAME_AS_ARTICLE"), null, null),

            [501] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_EXISTING_ARTICE_BOUND_TO_OCC"), null, null),
            [502] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_EXISTING_ARTICE_EXISTS_IN_ROOM"), null, null),
            [503] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_SYSTEM_LOOP_DETECTED"), detailMsg, null),

            [603] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_ARTICLES_IN_TENDERGROUP"), null, null),
            [604] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_TENDERGROUP_HAS_SUBGROUP"), null, null),
            [605] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_TENDERGROUP_HAS_TENDER"), null, null),
            [620] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_TENDER_OCCURRENCE_IN_AGREEMENT"), null, null),
            [621] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_AGREEMENT_OCCURRENCE_IN_ORDER"), null, null),
            [622] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_ORDER_OCCURRENCE_IN_RECEIVED"), null, null),
            [623] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_ORDER_VALUE_GREATER_THAN_AGREEMENT"), null, null),
            [624] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_ARTICLE_GONE_TO_TENDER"), null, null),
            [625] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_TO_BIG_TOTAL_WEIGHT"), null, null),

            [650] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_CANNOT_UPDATE_TENDER_IS_LOCKED"), null, null),
            [652] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_CANNOT_UPDATE_TENDER_IS_LOCKED"), null, null),
            [654] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_CANNOT_UPDATE_TENDER_IS_LOCKED"), null, null),
            [653] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_CANNOT_UPDATE_NO_TENDER_PERMISSIONS"), null, null),
            [660] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_CANNOT_LOWER_QUANTITY_WHEN_INDIVIDUALS"), null, null),
            [661] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_OCCURRENCE_IN_CONSIGNATION"), null, null),

            [700] = (baseMsg, detailMsg, _) => new SqlErrorMessage(baseMsg, null, null),
            [701] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_PERMISSION_DENIED_FOR_EDITING") + "\n" + (baseMsg.Length >= 34 ? baseMsg.Substring(baseMsg.Length - 34, 30) : baseMsg.Substring(0, Math.Max(0, baseMsg.Length - 4))).Trim(), null, null),
            [703] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_TDB_FOLDER_ERROR_MSG"), null, null),
            [704] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_TDB_FOLDER_ERROR_MSG2") + "\n\n" + baseMsg, null, null),

            [800] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_CHANGE_LIST_SAVE_800_ERROR"), null, null),

            [117] = (baseMsg, detailMsg, readExecuter) =>
            {
                // An empty sequence here also covers a failed query, so a lookup error still
                // yields the general 117 text.
                var names = GetConfiguredRoomStructureAtConfiguredDepth(readExecuter);
                // Unless HasSingle holds for the names, the general text is used. Otherwise the %1
                // in the 117_2 text is replaced, ordinally, by the first name after
                // ToLowerOrdinal.
                if (! names.HasSingle())
                    return new SqlErrorMessage(Language.GetLang("LANG_ERROR_117_1"), null, null);

                return new SqlErrorMessage(Language.GetLang("LANG_ERROR_117_2").Replace("%1", names.First().ToLowerOrdinal(), StringComparison.Ordinal), null, null);
            },
            [330] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_330"), Language.GetLang("LANG_ERROR_330_DETAILS"), detailMsg),
            [900] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_UPDATENOW"), baseMsg, detailMsg),

            [901] = (baseMsg, detailMsg, _) =>
            {
                // For 'denied on "Room 12" here', idx1 is 10 and idx2 is 18, so the message
                // becomes Room 12.
                var idx1 = baseMsg.IndexOf('"');
                var idx2 = baseMsg.LastIndexOf('"');
                // With fewer than two quotes, idx1 equals idx2 (both -1 when there are none), so
                // the whole base message is kept.
                var message = (idx2 != idx1) && (idx1 >= 0) ? baseMsg.Substring(idx1 + 1, idx2 - 1 - idx1) : baseMsg;
                return new SqlErrorMessage(Language.GetLang("LANG_PERMISSION_DENIED_FOR_EDITING"), message, detailMsg);
            },

            [902] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_DUPLICATE_KEY"), detailMsg, $"{baseMsg}: {detailMsg}"),
            [903] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_ERROR_903_INVALID_NUMBER"), baseMsg, detailMsg),
            [53200] = (baseMsg, detailMsg, _) => new SqlErrorMessage(Language.GetLang("LANG_OUT_OF_MEMORY"), null, null)
        };

        /// <summary>
        /// Reads the names whose no matches the integer in the func_no_room_level_depth preference,
        /// using depth 2 when that preference row is absent.
        /// </summary>
        private static IEnumerable<string> GetConfiguredRoomStructureAtConfiguredDepth(ISqlReadExecuter readExecuter)
        {
            try
            {
                return readExecuter
                    .Query("SELECT name FROM room_function_structure_name WHERE no=COALESCE((SELECT value::int4 FROM preferences WHERE name='func_no_room_level_depth'),2)")
                    .Read<string>();
            }
            catch (Exception)
            {
                // Any exception from the query is swallowed, so the 117 handler never fails
                // because of this lookup.
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// The application error number ends the trimmed message: "... error 117" gives 117. The
        /// last five characters are taken when they name a five-digit key (53200), else the last
        /// three. A message without such an ending gives 0, which has no entry.
        /// </summary>
        private int ExtractErrorCode(string errorMsg)
        {
            errorMsg = errorMsg.Trim();
            // The table check matters: a message ending "12345" has no such key and falls through
            // to the three-digit read, which gives 345. Leading spaces parse, so " 1117" becomes
            // 1117, is not a key, and the code reads "117" instead.
            if (errorMsg.Length >= 5 && int.TryParse(errorMsg.Substring(errorMsg.Length - 5, 5), out var longCode) && ErrorCodes.ContainsKey(longCode))
                return longCode;

            int errorCode;
            // A failed parse leaves errorCode at 0. A message shorter than three characters is
            // parsed whole, and an ending such as "-12" yields a negative number that has no
            // entry.
            int.TryParse(errorMsg.Length >= 3 ? errorMsg.Substring(errorMsg.Length - 3, 3) : errorMsg, out errorCode);
            return errorCode;
        }

        /// <summary>
        /// Runs the extracted number through the table once per call; a handler such as 117 may
        /// touch the database each time.
        /// </summary>
        public SqlError HandleError()
        {
            var sqlErrorCode = ExtractErrorCode(errorMessage);

            // A found handler decides the text, second line and detail of the message.
            if (ErrorCodes.TryGetValue(sqlErrorCode, out var handler))
                return new SqlError
                {
                    ErrorCode = ErrorCode,
                    ErrorMessage = handler(errorMessage, detailMessage, executer),
                    ErrorType = SqlErrorType.CustomError
                };

            // An unknown number shows the raw base message and detail unchanged, under the same
            // code and type.
            return new SqlError
            {
                ErrorCode = ErrorCode,
                ErrorMessage = new SqlErrorMessage(errorMessage, detailMessage, null),
                ErrorType = SqlErrorType.CustomError
            };
        }

        /// <summary>
        /// Handlers receive the raw base message, the detail and the executer; any of them may be
        /// ignored.
        /// </summary>
        private delegate SqlErrorMessage ErrorHandler(string baseMsg, string detailMessage, ISqlReadExecuter readExecuter);
    }
}
