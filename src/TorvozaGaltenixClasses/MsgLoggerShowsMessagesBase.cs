/*
 * Adds display to the logger: subclasses implement ShowMessages. ShowWarningDialog first shows a
 * summary box with the error and warning counts. It then writes the full text from
 * GetWarningMessage to a temporary .txt file and asks the shell to open it. The native strings
 * made for the shell call are tracked in a list and released in the finally block, even if showing
 * or writing fails.
 */
using System;
using System.Collections.Generic;
using VO;
using Library_XSharp;
using VOWin32APILibrary;
using Languages;
using XSharp;
using RT = XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
    public abstract class MsgLoggerShowsMessagesBase : MsgLoggerBase
    {
        public abstract void ShowMessages(Window oOwner, string cCaption, string cGeneralMessage);

        public virtual unsafe void ShowWarningDialog(Window oOwner, string cCaption, string cGeneralMessage)
        {
            List<System.IntPtr> aPszList = new List<System.IntPtr>();
            try
            {
                new WarningBox(oOwner, cCaption, cGeneralMessage + "\r\n" + RT.Functions.AsString(((__Usual)
                    (this.NoErrors))) + " " + Language.GetLang("LANG_ERRORS_FOUND") + "\r\n" +
                    Library_XSharp.Functions.StringMerge(Language.GetLang("LANG_NUMBER_OF_WARNINGS_FOUND"), ((__Usual)(RT.Functions.AsString(((__Usual)(this.NoWarnings))))))
                    + "\r\n\r\n" + Language.GetLang("LANG_CHECK_ERROR_LOG")).Show();
                string cShortenedPath = "";
                string cFullText = "";
                cFullText = GetWarningMessage(cGeneralMessage);
                cShortenedPath = Library_XSharp.Functions.TempFile("txt");
                System.IO.File.WriteAllText(cShortenedPath, cFullText);


                // Uses the shell "open" verb on the file, so the program associated with .txt
                // files displays the full log.
                VOWin32APILibrary.Functions.ShellExecute((void*)System.IntPtr.Zero,
                    new __Psz(XSharp.Internal.CompilerServices.String2Psz("open", aPszList)),
                    new __Psz(XSharp.Internal.CompilerServices.String2Psz(cShortenedPath, aPszList)),
                    0, 0, 1);
            }
            finally
            {
                XSharp.Internal.CompilerServices.String2PszRelease(aPszList);
            }
        }
    }
}
