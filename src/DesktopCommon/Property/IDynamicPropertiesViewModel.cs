using System;

namespace Desktop.Common.Property
{
    /// <summary>
    /// What a property pane shows for the focused item type: it follows the selection of that type
    /// and may be told to stop (while the pane is hidden) and to go on following it.
    /// </summary>
    public interface IDynamicPropertiesViewModel
    {
        /// <summary>Raised when the view model has caught up with a new selection.</summary>
        event Action OnSelectionHandled;

        void SuspendUpdate();

        void ResumeUpdate();

        /// <summary>Called when the pane drops the view model: it lets go of its event handlers.</summary>
        void OnClose();

        /// <summary>False while something (e.g. an open edit) keeps the view model from being closed.</summary>
        bool IsClosing();
    }
}
