/*
 * Writes a change list's logging ID and note into the SQL context's extra parameters while logging
 * is started, and removes them otherwise.
 */
using Infrastructure.Data;
using System.Collections.Generic;

namespace Domain.Services.ChangeLists
{
    public static class SqlContextExtensions
    {
        public static ISqlContext FromChangeList(this ISqlContext context, IChangeListStatus changeListStatus)
        {
            if (changeListStatus.IsLoggingStarted)
            {
                context.AdditionalParameters["log_extra_info.change_list_id"] = changeListStatus.LogWithChangeListId;
                context.AdditionalParameters["log_extra_info.note"] = changeListStatus.LogWithNote;
            }
            else
            {
                // Removing both keys keeps values left by an earlier call from staying on this
                // context.
                context.AdditionalParameters.Remove("log_extra_info.change_list_id");
                context.AdditionalParameters.Remove("log_extra_info.note");
            }

            // Returns the same modified context so calls can be chained.
            return context;
        }
    }
}
