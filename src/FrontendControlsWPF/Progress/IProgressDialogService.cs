using System;

namespace Frontend.Controls.WPF.Progress
{

    /// <summary>
    /// Interface for a service that runs a long running task while showing a progress dialog
    /// </summary>
    public interface IProgressDialogService
    {

        /// <summary>
        /// Starts the progress for a certain amount of steps
        /// </summary>
        void StartProgress(int numberOfSteps);

        /// <summary>
        /// Runs the specified operation while displaying a progress dialog
        /// </summary>
        ProgressDialogResult Execute(string label, Action operation, ProgressDialogSettings settings);
    
        /// <summary>
        /// Move a step forward in progress with a message
        /// </summary>
        void Step(string message);
    }
}
