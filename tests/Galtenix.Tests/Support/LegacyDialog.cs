using Desktop.Common.Dialogs.Legacy;
using Xunit;

namespace Galtenix.Tests.Support;

/// <summary>
/// A legacy dialog as a starter opens it through 033 VulcanDialogService, whose wait on WPF's dispatcher (no WPF
/// here) the test plays: the user acts on the shown dialog, then closes it (EndWindow); the wait ends only on the
/// dialog's closing event, else it would wait for ever.
/// </summary>
internal static class LegacyDialog
{
    /// <summary>Runs start (the program's step that opens the dialog); user acts on each dialog shown. Gives them.</summary>
    public static List<IVulcanDialog> Open(Action start, Action<IVulcanDialog> user)
    {
        var shown = new List<IVulcanDialog>();
        var waitEnded = new List<bool>();
        var previous = VulcanDialogService.ShowAndWait;
        VulcanDialogService.ShowAndWait = dialog =>
        {
            shown.Add(dialog);
            var closed = false;
            dialog.DialogClosingEvent += (_, _) => closed = true;
            user(dialog);
            ((VO.Window)dialog).EndWindow();
            waitEnded.Add(closed);
        };
        try
        {
            start();
        }
        finally
        {
            VulcanDialogService.ShowAndWait = previous;
        }
        Assert.All(waitEnded, Assert.True);
        return shown;
    }
}
