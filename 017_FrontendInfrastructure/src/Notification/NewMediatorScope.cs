using System;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// A fresh selection scope for a dialog: pushed as the dialog scope while it lives, popped when
    /// disposed.
    /// </summary>
    public sealed class NewMediatorScope : IDisposable
    {
        public NewMediatorScope(string name)
        {
            Scope = new Mediator(name);
            DialogStatus.PushDialogMediator(Scope);
        }

        public Mediator Scope { get; }

        public void Dispose()
        {
            DialogStatus.PopDialogMediator();
        }
    }
}
