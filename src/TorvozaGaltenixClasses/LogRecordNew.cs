/*
 * A single log entry read from a log table row; only its comment and change list are ever written
 * back. Load fills every field from the row and clears lHasChanged. The Comment and ChangeList
 * setters set lHasChanged only on a real change, and Save issues an UPDATE only while that flag is
 * set. lUseChangeList decides both whether the change-list columns are read and whether
 * change_list is written.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class LogRecordNew : DBRecord, Torvoza.Galtenix.ViewModel.LogDialog.ILogRecord
    {
        protected string cWhat;
        protected string cComment;
        protected string cUser;
        protected string cOldValue;
        protected string cNewValue;
        protected string cLogName;
        protected string cChangelistName;
        protected DateTime oWhen;
        protected int nChangelistId;
        protected string cTable;
        protected bool lUseChangeList;

        /// <summary>
        /// Write-only; an empty value, null included, clears the link. Example: with nChangelistId
        /// 5, assigning a change list with ID 7 stores 7 and its name and marks the record changed.
        /// Assigning ID 7 again changes nothing, and assigning null resets the values to 0 and "".
        /// </summary>
        public virtual Changelist ChangeList
        {
            set
            {
                Changelist oCL = value;
                if (XSharp.RT.Functions.Empty(oCL))
                {
                    if (!XSharp.RT.Functions.Empty(nChangelistId))
                    {
                        lHasChanged = true;
                        nChangelistId = 0;
                        cChangelistName = "";
                    }
                }
                else
                {
                    if (nChangelistId != oCL.ID)
                    {
                        lHasChanged = true;
                        nChangelistId = oCL.ID;
                        cChangelistName = oCL.Name;
                    }
                }
                return;
            }

        }
        public virtual String ChangelistName
        {
            get
            {
                return cChangelistName;
            }
        }
        public virtual String Comment
        {
            get
            {
                return cComment;
            }
            set
            {
                String cValue = value;
                // The record is marked changed only when StrEquals reports a difference, so
                // writing back the loaded text causes no UPDATE.
                if (!Library_XSharp.Functions.StrEquals(cValue, cComment))
                {
                    lHasChanged = true;
                    cComment = cValue;
                }
            }

        }
        public virtual String LogName
        {
            get
            {
                return cLogName;
            }
        }
        public virtual String NewValue
        {
            get
            {
                return cNewValue;
            }
        }
        public virtual String OldValue
        {
            get
            {
                return cOldValue;
            }
        }
        public virtual String User
        {
            get
            {
                return cUser;
            }
        }
        public virtual String What
        {
            get
            {
                return cWhat;
            }
        }
        public virtual DateTime When
        {
            get
            {
                return oWhen;
            }
        }
        public virtual String WhenFormatted
        {
            get
            {
                // "f" is the .NET full date with short time pattern of the current culture.
                return oWhen.ToString("f");
            }
        }
        public LogRecordNew(int nID, Project oProject, string cTableName, string cLogName) : base(nID, oProject)
        {
            cWhat = cWhat ?? "";
            cComment = cComment ?? "";
            cUser = cUser ?? "";
            cOldValue = cOldValue ?? "";
            cNewValue = cNewValue ?? "";
            this.cLogName = this.cLogName ?? "";
            cChangelistName = cChangelistName ?? "";
            cTable = cTable ?? "";
            // The arguments replace the defaults set just above; lUseChangeList starts true for
            // subclasses to override.
            this.cTable = cTableName;
            this.cLogName = cLogName;
            lUseChangeList = true;
        }
        public override bool Load(SQLQuery oQuery)
        {
            cWhat = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("field"));
            cComment = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("note"));
            oWhen = oQuery.FieldGetDateTimeByName("time");
            cUser = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("username"));
            cOldValue = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("old_value"));
            cNewValue = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("new_value"));
            // The change-list columns are read only when enabled, so queries for logs without
            // change lists need not select change_list or cl_name.
            if (lUseChangeList)
            {
                nChangelistId = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("change_list"));
                cChangelistName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("cl_name"));
            }
            // Loading is not an edit, so the flag is cleared after the fields are filled.
            lHasChanged = false;
            return true;
        }
        public override bool Save()
        {
            return Save(cTable, "id");
        }
        public virtual bool Save(String table, String idColumn)
        {
            SQLQuery oQuery = null;
            string cQuery = "";
            // Refuses to save and returns false when the table name is empty or the record has no
            // id (0).
            if (XSharp.RT.Functions.Empty(table) || XSharp.RT.Functions.Empty(nID))
            {
                Library_XSharp.Functions.DebugOutput("ERROR - unable to save. Empty table or id", table, nID);
                return false;
            }
            // Nothing was edited since Load, so there is nothing to write and this counts as
            // success.
            if (!lHasChanged)
                return true;
            // The table and id-column names go into the SQL text. The comment, the optional
            // change-list id and the record id are bound to the ? placeholders in that order.
            cQuery = "UPDATE " + table + " SET note=? ";
            __Array aQueryParams = new __Array(new __Usual[] { cComment });
            // One entry per parameter: note, then the optional change_list, then the id. The array
            // is rebuilt with three entries when change_list is added.
            __Array aQueryParamTypes = new __Array(new __Usual[] { true, false });
            if (lUseChangeList)
            {
                cQuery += ", change_list=? ";
                XSharp.RT.Functions.AAdd(aQueryParams, nChangelistId);
                aQueryParamTypes = new __Array(new __Usual[] { true, true, false });
            }
            cQuery = cQuery + " WHERE " + idColumn + "=?";
            XSharp.RT.Functions.AAdd(aQueryParams, nID);
            oQuery = new SQLQuery(cQuery, aQueryParams, aQueryParamTypes);
            // The query is closed on both paths; the result only says whether the UPDATE
            // succeeded.
            if (!oQuery.Success)
            {
                oQuery.Close();
                return false;
            }
            oQuery.Close();
            return true;
        }
    }
}
