/*
 * Concrete message logger that counts affected rows. When a run is done, it shows either the
 * detailed warning dialog or a plain information box.
 */
using VO;
using Library_XSharp;
using Infrastructure;
using Languages;
using XSharp;
using RT = XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
    public class MsgLogger : MsgLoggerShowsMessagesBase
    {
        protected int nAffectedRows; // number of affected rows
        public override int AffectedRows
        {
            get
            {
                return this.nAffectedRows;
            }
        }

        public MsgLogger(params __Usual[] p)
        {
            this.nAffectedRows = 0;
        }

        public override void IncreaseAffectedRows(int nVal)
        {
            // Adds nVal to the running total, which starts at 0; negative values lower it.
            this.nAffectedRows += nVal;
        }

        public override void ShowMessages(Window oOwner, string cCaption, string cGeneralMessage)
        {
            // Any error, warning or info message leads to the warning dialog with its full log;
            // only a run with none of these shows the plain box.
            if ((this.NoErrors > 0) || (this.NoWarnings > 0) || !RT.Functions.Empty(cInfoMsgs))
            {
                this.ShowWarningDialog(oOwner, cCaption, cGeneralMessage);
            }
            else
            {
                new InfoBox(oOwner, cCaption, cGeneralMessage).Show();
            }
        }
    }
}
