/*
 * A log entry that adds the item number and action columns to the base fields. It lets the caller
 * choose whether change-list columns are read and written.
 */
using System;

namespace Torvoza.Galtenix.Classes
{
    public class LogRecordSimple : LogRecordNew
    {
        protected string cItemNo;
        protected string cAction;

        public virtual String Action
        {
            get
            {
                return cAction;
            }
        }
        public virtual String ItemNo
        {
            get
            {
                return cItemNo;
            }
        }
        public LogRecordSimple(
            int nID,
            Project oProject,
            string cTableName,
            string cLogName,
            bool lUseChangeList) : base(nID, oProject, cTableName, cLogName)
        {
            cItemNo = cItemNo ?? "";
            cAction = cAction ?? "";
            // Runs after the base constructor has set lUseChangeList to true, so the argument
            // decides.
            this.lUseChangeList = lUseChangeList;
        }

        public override bool Load(SQLQuery oQuery)
        {
            // item_no and action are read only after the base load succeeds.
            if (base.Load(oQuery))
            {
                cItemNo = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("item_no"));
                cAction = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("action"));
                return true;
            }
            return false;
        }
    
    }
}
