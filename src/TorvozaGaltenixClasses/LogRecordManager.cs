/*
 * Describes a source of entries for a log view. LogRecordManager holds the log's name, table and
 * attributes, and decides in AppendLog whether this log takes part under the current filters;
 * building queries and records is left to subclasses. LogRecordManagerArticleData serves the
 * article log. GetLogQuery returns the SQL parts and parameters for log_article rows joined with
 * article and field metadata, BuildLogRecord turns each result row into a LogRecordArticle, and
 * LimitToObject narrows the search to one article. GetFieldDataRevertLog reads the old value of a
 * field-data change with its own query.
 */
using System;
using System.Linq;
using XSharp;
using XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
    public abstract class LogRecordManager
    {
        protected Project oProject;
        /// <summary>
        /// Subclass constructors overwrite these defaults, as LogRecordManagerArticleData does.
        /// </summary>
        protected String cLogName= "Log must be given a name!";
        protected String cLogTable = "must_give_log_relation_name";
        protected String cLogUniqueId = "";
        protected bool lLogHasActionAttribute = true, lLogHasFieldAttribute = true;
        protected String cLogViewSubType = "";

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oProject" })]
        public LogRecordManager(params __Usual[] args)
        {
            // Clipper-style: the project is the first argument, or NIL when none is given.
            __Usual oProject = ((args != null) ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
            this.oProject = (Project)__Usual.ToObject(oProject);
        }
        public abstract GetLogQueryInfo[] GetLogQuery(SearchViewWindowResult oRestriction);
        
        protected virtual String LogTableUnique { get {
            // Example: table log_article with unique id "x" gives "log_article_x"; an empty id
            // gives the table name alone.
            if (Functions.Empty(this.cLogUniqueId))
            {
                return cLogTable;
            }
            return cLogTable + "_" +  cLogUniqueId;
        } }
        
        public virtual XSharp.__Array DynFlagsForLog { get {
            var oWC = this.WindowCache;
            // No window cache means no dynamic flags, and this is signalled by null rather than by
            // an empty array.
            if (Functions.Empty(oWC))
            {
                return null;
            }
            return Library_XSharp.Functions.ToVoArray(oWC.Flags);
        } }
        public virtual bool LogHasActionAttribute { get { return lLogHasActionAttribute; } }
        public virtual bool LogHasFieldAttribute { get { return lLogHasFieldAttribute; } }
        public virtual String LogName { get { return cLogName; } }
        public virtual String LogTable { get { return cLogTable; } }
        public virtual String LogTableToGetActionsFrom { get { return this.LogTable; } }
        public virtual String LogViewSubType { get { return cLogViewSubType; } }

        public virtual Domain.DynGui.WindowCache WindowCache { get { return null; } }

        public virtual bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
        {
            return false;
        }

        public virtual void AppendLog(bool lCurrentSelected, bool lLogFilterOnActionSet, bool lLogFilterOnFieldSet, bool lLogFilterOnDynamicFlagSet, XSharp.__Array aLogsToAppendTo)
        {
            var lAppendRecord = false;
            // The current selection, or no filter at all, always adds this log. Otherwise an
            // action filter decides by the field attribute when a field filter is also set, and by
            // the action attribute when it is not. Only without an action filter does a
            // dynamic-flag filter count, and then at least one flag is needed. A field filter
            // alone adds nothing.
            if (lCurrentSelected || (!lLogFilterOnActionSet && !lLogFilterOnFieldSet && !lLogFilterOnDynamicFlagSet))
            {
                lAppendRecord = true;
            }
            else if (lLogFilterOnActionSet)
            {
                // Filter on Field was set as well?
                if (lLogFilterOnFieldSet)
                {
                    lAppendRecord = this.LogHasFieldAttribute;
                }
                else
                {
                    lAppendRecord = this.LogHasActionAttribute;
                }

            }
            else if (lLogFilterOnDynamicFlagSet)
            {
                lAppendRecord = Functions.ALen(DynFlagsForLog) > 0;
            }
            if (lAppendRecord)
            {
                Functions.AAdd(aLogsToAppendTo, this);
            }
        }

        public virtual void BuildLogRecord(SQLQuery oQuery, String cLogTable, XSharp.__Array aRes)
        {
        }

    }
    
public class LogRecordManagerArticleData : LogRecordManager
    {
        /// <summary>
        /// The project is wrapped in a usual to fit the base class's Clipper-style constructor.
        /// </summary>
        public LogRecordManagerArticleData(Project oProject, string cLogName)
            : base(new __Usual(oProject))
        {
            this.cLogName = cLogName;
            this.cLogTable = "log_article";
        }


        public override string LogTableToGetActionsFrom { get { return "log_article_action_field_view"; } }
        public override Domain.DynGui.WindowCache WindowCache { get { return oProject.ArticleTypeWindowCache; } }
        
        public override void BuildLogRecord(SQLQuery oQuery, string cLogTable, XSharp.__Array aRes)
        {
            // Only rows for log_article are built here; any other table name is ignored.
            if (cLogTable != "log_article")
            {
                return;
            }
            LogRecordArticle oLogRecord = new LogRecordArticle((int) oQuery.FieldGetByName("log_id"),oProject, this.cLogTable, Languages.Language.GetLang("LANG_ARTICLE_LOG"));                    
            
            // IsFieldData is set before Load. The query marks field-data rows by a non-null
            // flag_no.
            oLogRecord.IsFieldData = oQuery.FieldGetBoolByName("is_field_data");
            if (oLogRecord.Load(oQuery))
            {
                // Editability comes from a permission check on the current user. A row whose Load
                // fails is not added.
                oLogRecord.Editable = this.oProject.User.HasPermission(3, 1);
                Functions.AAdd(aRes, oLogRecord);
            }
        }

        public override GetLogQueryInfo[] GetLogQuery(SearchViewWindowResult oRestriction)
        {
            String SelectPart = "", FromPart = "", WherePart = "";
            __Array FromWhereParams = null;

            // Builds the displayed field text. With an action, it shows the action, plus " - " and
            // the field when a field is given. Without an action, it joins the non-empty flag,
            // group, element and field labels with " - ". The trim then strips trailing spaces and
            // hyphens; for example, flag "A" and element "E" give "A - E - " and then "A - E".
            var strMafField = "CASE WHEN action IS NOT NULL THEN log.action || CASE WHEN length(field) > 0 THEN ' - ' || field ELSE '' END ELSE " +
            "trim(trailing ' - ' from " +
            "CASE WHEN length(flag.name) > 0 THEN flag.name || ' - ' ELSE '' END || " +
            "CASE WHEN length(group_rel.group_label) > 0 THEN group_rel.group_label || ' - ' ELSE '' END || " +
            "CASE WHEN length(element.group_element_label) > 0 THEN element.group_element_label || ' - ' ELSE '' END || " +
            "CASE WHEN length(FIELD.field_label) > 0 THEN FIELD.field_label || ' - ' ELSE '' END) END ";

            SelectPart = "SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, " +
            "tendergroup_name(a.tender_id) as tender_level_name, " +
            "(select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, " +
            "(SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count ";
            // is_field_data is true exactly when flag_no is set, and BuildLogRecord reads it.
            SelectPart += ", 'log_article' as tablename " + 
                ", log.id as log_id, log.time, log.username, log.old_value, log.new_value, log.note " +
                ", log.flag_no IS NOT NULL as is_field_data " +
                ", log.change_list, cl.name as cl_name ";
            SelectPart += ", log.article_id, log.source, log.flag_no, log.group_no, log.group_element_no, log.field_no, " + strMafField + " as field, COALESCE(action, '') as action " +
                            "";
            FromPart =
                "FROM log_article log " +
                "LEFT JOIN article_all_view a USING (article_id) " +
                "LEFT JOIN nkkn_group n ON a.nkkn_group=n.code " +
                "LEFT JOIN article_field FIELD USING (flag_no, group_no, group_element_no, field_no)  " +
                "LEFT JOIN article_group_element element USING (flag_no, group_no, group_element_no) " +
                "LEFT JOIN article_group group_rel USING (flag_no, group_no) " +
                "LEFT JOIN article_flag flag USING (flag_no) " +
                "";
            FromPart += " LEFT JOIN change_list cl ON cl.ID = log.change_list ";
            // Parameters are appended in the order their placeholders appear in the SQL:
            // restriction FROM first, then left-join FROM, then WHERE.
            FromWhereParams = new __Array(new __Usual[] { });
            FromPart += oRestriction.FromPart;
            Library_XSharp.Functions.AAppend(FromWhereParams, oRestriction.FromParams);
            FromPart += oRestriction.LeftFromPart;
            Library_XSharp.Functions.AAppend(FromWhereParams, oRestriction.LeftFromParams);

            // The WHERE keyword and its parameters are added only when the restriction has a
            // condition.
            if (!Functions.Empty(oRestriction.WherePart))
            {
                WherePart += " WHERE " + oRestriction.WherePart;
                Library_XSharp.Functions.AAppend(FromWhereParams, oRestriction.WhereParams);
            }

            GetLogQueryInfo QueryInfo = new GetLogQueryInfo();
            QueryInfo.SelectPart = SelectPart;
            QueryInfo.FromPart = FromPart;
            QueryInfo.WherePart = WherePart;
            QueryInfo.FromWhereParams = FromWhereParams;
            QueryInfo.SelectParams = new __Array(new __Usual[] { });
            // This manager always returns a single query part.
            GetLogQueryInfo[] result = new GetLogQueryInfo[1];
            result[0] = QueryInfo;
            return result;
        }

        public virtual FieldDataRevertLogRecord GetFieldDataRevertLog(LogRecordArticle oForLogRecord)
        {
            // Because of the inner join, a log entry without a matching article_field row returns
            // no row, and the method returns null.
            SQLQuery oQuery = new SQLQuery("SELECT log.*, f.type FROM log_article log JOIN article_field f USING (flag_no, group_no, group_element_no, field_no) WHERE log.id = ?",
                new __Array(new __Usual[] { oForLogRecord.ID }), false);
            if (!oQuery.Success || oQuery.EOF)
            {
                oQuery.Close();
                return null;
            }
            var o = new FieldDataRevertLogRecord();
            o.LogEntryId = oQuery.FieldGetIntByName("id");
            o.FlagNo = oQuery.FieldGetStringByName("flag_no");
            o.GroupNo = oQuery.FieldGetStringByName("group_no");
            o.GroupElementNo = oQuery.FieldGetStringByName("group_element_no");
            o.FieldNo = oQuery.FieldGetStringByName("field_no");
            o.LogOldValue = oQuery.FieldGetStringByName("old_value");
            string type = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("type"));
            // The type code chooses the old-value column: N reads old_numeric_data as a float,
            // lowercase l reads old_logical_data, X reads old_html_data, and any other code reads
            // old_text_data. The comparisons are case-sensitive.
            if (type == "N")
            {
                o.OldData = Library_XSharp.Functions.FromDBToFloat(oQuery.FieldGetByName("old_numeric_data"));
            }
            else if (type == "l")
            {
                o.OldData = Library_XSharp.Functions.FromDBToLogic(oQuery.FieldGetByName("old_logical_data"));
            }
            else if (type == "X")
            {
                o.OldData = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("old_html_data"));
            }
            else
            {
                o.OldData = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("old_text_data"));
            }
            oQuery.Close();
            return o;
        }

        public override bool LimitToObject(object oLimitToObject, SearchViewWindowResult oRestriction, bool lRestrictionAdded)
        {
            // Only articles are handled; any other object returns false. For an article, true is
            // returned even when the condition was already added, in which case nothing is added
            // again.
            if (Functions.IsInstanceOfUsual(oLimitToObject, "h_Article"))
            {
                if (!lRestrictionAdded)
                {
                    var oArticle = (Article)oLimitToObject;
                    // Adds a parameterised a.article_id condition, together with localized display
                    // texts and the article number.
                    oRestriction.AddWhereCondition("AND", "a.article_id=?", new __Array(new XSharp.__Usual[] { oArticle.ID }), Languages.Language.GetLang("LANG_ARTICLE_NO"), Languages.Language.GetLang("LANG_SEARCH_EQUALS"), oArticle.ArticleNumber);
                }
                return true;
            }
            return false;
        }

    }
}
