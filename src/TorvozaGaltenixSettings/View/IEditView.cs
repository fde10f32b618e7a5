/*
 * View contract for an edit dialog that raises OK, cancel, undo and displayed events and can be
 * closed.
 */
using Frontend.WPF.View;
using System;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Settings.View
{
    public interface IEditView : IView
    {
        event Action Ok;
        event Action Cancel;
        event Action Undo;
        event Action Displayed;
        void Close();
    }
}
