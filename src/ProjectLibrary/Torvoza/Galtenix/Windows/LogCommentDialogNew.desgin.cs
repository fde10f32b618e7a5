/*
 * Declares the dialog's controls, its owning log window and the pending-edit flag, which its
 * partial parts share.
 */
using Torvoza.Galtenix.Classes;
using VO;

namespace Torvoza.Galtenix.Windows
{
    public partial class LogCommentDialogNew : VO.DialogWindow
    {
        protected VO.MultiLineEdit oCommentMLE;
        protected VO.ComboBox oChangeListCB;
        protected VO.FixedText oChangeListDesc;
        protected VO.PushButton oSavePB;
        protected DBRecordListWindowCommon oLogWindow;
        /// <summary>
        /// True after an edit; Save clears it.
        /// </summary>
        protected bool lHasChanged;
    }
}
