using System;

namespace Desktop.Common.Dialogs.Legacy
{
    /// <summary>
    /// A legacy (VO) window shown as a modal dialog over the WPF shell by
    /// <see cref="VulcanDialogService"/>: it is built with the shell's window handle as parent and
    /// raises <see cref="DialogClosingEvent"/> with its result when it ends.
    /// </summary>
    public interface IVulcanDialog
    {
        EventHandler<int> DialogClosingEvent { get; set; }

        void Focus();

        IntPtr GetHandle();

        string GetCaption();
    }
}
