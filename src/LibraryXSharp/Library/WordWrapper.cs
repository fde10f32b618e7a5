/*
 * Wraps the Word integration base class with a progress dialog that Start opens, AppendProgress
 * updates and CleanUp closes, while CleanUp also disposes the base wrapper.
 */
#pragma warning disable 1591
using Languages;
using VO;
using XSharp;

namespace Library
{
    public class WordWrapper : Integration.Word.WordWrapper
    {
        protected ProgressBarMLDialog oProgress;

        public virtual void AppendProgress(string cText)
        {
            oProgress.AppendProgress(cText);
        }

        public virtual void CleanUp(params __Usual[] args)
        {
            // Closes the progress dialog with result 1 and disposes the base wrapper.
            oProgress.EndDialog(1);
            base.Dispose(true);
        }

        public override void Start()
        {
            oProgress = new ProgressBarMLDialog(__Usual._NIL, 340, 200, false, true);
            oProgress.Show(3);
            oProgress.AppendProgress(Language.GetLang("LANG_STARTING_WORD"));

            // A WordWrapperException's message is used as a language key for the error box, and
            // the dialog is closed with 0. The exception is not passed on, so the caller's Start
            // still succeeds.
            try
            {
                base.Start();
            }
            catch (Integration.Word.WordWrapperException e)
            {
                new ErrorBox(__Usual._NIL, Language.GetLang(e.Message)).Show();
                oProgress.EndDialog(0);
            }
        }
    }
}
