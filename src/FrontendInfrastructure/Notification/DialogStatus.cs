using System.Collections.Generic;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// The selection scopes of the dialogs now open, innermost last: a dialog pushes its scope when
    /// it opens and pops it when it closes.
    /// </summary>
    public static class DialogStatus
    {
        private static readonly Stack<Mediator> Mediators = new Stack<Mediator>();

        /// <summary>The scope of the innermost open dialog, or null when no dialog is open.</summary>
        public static Mediator GetDialogMediator()
        {
            lock (Mediators)
            {
                return Mediators.Count == 0 ? null : Mediators.Peek();
            }
        }

        public static void PushDialogMediator(Mediator mediator)
        {
            lock (Mediators)
            {
                Mediators.Push(mediator);
            }
        }

        public static void PopDialogMediator()
        {
            lock (Mediators)
            {
                if (Mediators.Count > 0)
                {
                    Mediators.Pop();
                }
            }
        }
    }
}
