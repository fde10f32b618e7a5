/*
 * Represents article log entries. LogRecordArticle loads the shared log columns through its base,
 * then builds the Article from the same query row and keeps the row's source for Save.
 * FieldDataRevertLogRecord is a plain holder for one field-data change and its old value, which
 * GetFieldDataRevertLog fills.
 */
using System;
using XSharp;
using XSharp.RT;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.Classes
{
    public class FieldDataRevertLogRecord
    {
        public virtual Int32 LogEntryId { get; set; }
        /// <summary>
        /// The string properties start as empty strings, not null.
        /// </summary>
        private string flagNo = "";
        public virtual String FlagNo { get { return flagNo; } set { flagNo = value; } }
        
        private string cGroupNoProp = "";
        public virtual String GroupNo { get { return cGroupNoProp; } set { cGroupNoProp = value; } }
        
        private string cGroupElementNoProperty = "";
        public virtual String GroupElementNo { get { return cGroupElementNoProperty; } set { cGroupElementNoProperty = value; } }
        
        private string cFieldNoProperty = "";
        public virtual String FieldNo { get { return cFieldNoProperty; } set { cFieldNoProperty = value; } }

        /// <summary>
        /// Holds a float, a logical or a string, depending on the field's type code.
        /// </summary>
        public virtual Object OldData { get; set; }
        
        private string cLogOldValue = "";
        public virtual String LogOldValue { get { return cLogOldValue; } set { cLogOldValue = value; } }
        
    }

    public class LogRecordArticle : LogRecordNew
    {
        protected Article oArticle;
        protected string source = "";

        public virtual Article Article { get { return oArticle; } }

        public virtual bool IsFieldData { get; set; }

        public LogRecordArticle(int nID, Project oProject, String cTableName, String cLogName)
            : base(nID, oProject, cTableName, cLogName)
        {
        }

        public override bool Load(SQLQuery oQuery)
        {
            // Returns true whatever base.Load gives. The Article is built from the row's
            // article_id and the same query.
            base.Load(oQuery);
            this.oArticle = new Article(Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("article_id")), oProject, oQuery, true);
            this.source = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("source"));
            return true;
        }

        public override bool Save()
        {
            return Save(source, "version");
        }
    }

}
