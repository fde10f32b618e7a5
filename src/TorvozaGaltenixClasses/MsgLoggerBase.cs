/*
 * Collects import messages as text: errors, warnings and info lines are appended to separate
 * strings, each line ending in CRLF, and errors and warnings are also counted. Callers set or
 * advance the row number with RowNo or NextRow before logging, because LogErr and LogWarning
 * prefix each line with the current row. The Col variants add the attribute's column and name.
 * GetWarningMessage then assembles everything under a general message, while subclasses decide how
 * affected rows are counted and how the result is shown.
 */
using VO;
using Library_XSharp;
using Languages;
using XSharp;
using RT = XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
    public abstract class MsgLoggerBase
    {
        protected string cFatalMsgs = "";
        protected string cErrMsgs = "";
        protected string cWarnMsgs = "";
        protected string cInfoMsgs = "";
        protected int nNoErrors;
        protected int nNoWarnings;
        protected int nRowNo;
        /// <summary>
        /// Per-row flag that import attributes set when they change an item, as
        /// RoomAreaImportAttribute does; this class never resets it.
        /// </summary>
        protected bool lCurrentRowAffected;

        public abstract int AffectedRows
        {
            get;
        }


        public virtual bool CurrentRowAffected
        {
            get
            {
                return this.lCurrentRowAffected;
            }
            set
            {
                this.lCurrentRowAffected = value;
            }
        }

        public virtual int NoErrors
        {
            get
            {
                return this.nNoErrors;
            }
        }

        public virtual int NoWarnings
        {
            get
            {
                return this.nNoWarnings;
            }
        }


        public virtual int RowNo
        {
            get
            {
                return this.nRowNo;
            }
            set
            {
                this.nRowNo = value;
            }
        }

        public MsgLoggerBase()
        {
            this.cErrMsgs = "";
            this.cWarnMsgs = "";
            this.cInfoMsgs = "";
            this.nRowNo = 0;
        }

        /// <summary>
        /// Does nothing here; MsgLogger overrides it to keep a count.
        /// </summary>
        public virtual void IncreaseAffectedRows(int nVal)
        {
            //  überschreiben
        }

        public virtual void LogDebug(string cMsg)
        {
            Library_XSharp.Functions.DebugOutput("[MSG funcNo: row: " + RT.Functions.AsString(((__Usual)nRowNo)) + "] " + cMsg);
        }

        public virtual void LogInfo(string cMsg)
        {
            cInfoMsgs = cInfoMsgs + cMsg + "\r\n";
        }

        public virtual void LogErr(string cMsg)
        {
            // Example: with nRowNo 7, the line reads "[" plus the localized row word plus " 7] ",
            // then the message and CRLF.
            this.cErrMsgs = this.cErrMsgs + "[" + Language.GetLang("LANG_ROW") + " " + RT.Functions.AsString(((__Usual)this.nRowNo)) + "] " + cMsg + "\r\n";
            this.nNoErrors += 1;
        }

        public virtual void LogErrCol(ImportAttribute oIA, string cMsg)
        {
            // Produces a message made of the localized column word, ": ", the column letters, the
            // attribute name in parentheses, and then the text.
            this.LogErr(Language.GetLang("LANG_COL") + ": " + oIA.DataCol + " (" + oIA.Name + "): " + cMsg);
        }

        /// <summary>
        /// Same as LogErr but without the row prefix, for messages not tied to a row; it still
        /// counts as an error.
        /// </summary>
        public virtual void LogErrNoRow(string cMsg)
        {
            this.cErrMsgs = this.cErrMsgs + cMsg + "\r\n";
            this.nNoErrors += 1;
        }


        public virtual void LogWarning(string cMsg)
        {
            this.cWarnMsgs = this.cWarnMsgs + "[" + Language.GetLang("LANG_ROW") + " " + RT.Functions.AsString(((__Usual)this.nRowNo)) + "] " + cMsg + "\r\n";
            this.nNoWarnings += 1;
        }

        public virtual void LogWarningCol(ImportAttribute oIA, string cMsg)
        {
            this.LogWarning(Language.GetLang("LANG_COL") + ": " + oIA.DataCol + " (" + oIA.Name + "): " + cMsg);
        }

        public virtual void LogWarningNoRow(string cMsg)
        {
            this.cWarnMsgs = this.cWarnMsgs + cMsg + "\r\n";
            this.nNoWarnings += 1;
        }

        /// <summary>
        /// Increments before returning, so the first call after construction returns 1.
        /// </summary>
        public virtual int NextRow(params __Usual[] p)
        {
            this.nRowNo += 1;
            return this.nRowNo;
        }

        /// <summary>
        /// The error and warning sections are added only when their counters are positive; the info
        /// text is always appended, even when empty.
        /// </summary>
        public virtual string GetWarningMessage(string cGeneralMessage)
        {
            string cMsg = "";
            cMsg = cGeneralMessage;
            if (this.nNoErrors > 0)
            {
                cMsg = cMsg + "\r\n\r\n" + RT.Functions.AsString(((__Usual)this.NoErrors)) + " " + Language.GetLang("LANG_ERRORS_FOUND") + ":\r\n" + this.cErrMsgs;
            }
            if (this.nNoWarnings > 0)
            {
                cMsg = cMsg + "\r\n\r\n" + Library_XSharp.Functions.StringMerge(Language.GetLang("LANG_NUMBER_OF_WARNINGS_FOUND"), ((__Usual)(RT.Functions.AsString(((__Usual)this.NoWarnings))))) + ":\r\n" + this.cWarnMsgs;
            }
            cMsg = cMsg + "\r\n\r\n" + this.cInfoMsgs;
            return cMsg;
        }

    }
}
