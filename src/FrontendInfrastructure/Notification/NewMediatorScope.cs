using System;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// The selection scope of a dialog, kept by name in <see cref="MediatorList"/> (so the item
    /// caches follow its changes): pushed as the dialog scope while this lives, popped when
    /// disposed.
    /// </summary>
    public sealed class NewMediatorScope : IDisposable
    {
        public NewMediatorScope(string name)
        {
            Scope = MediatorList.Instance.GetOrAdd(name);
            DialogStatus.PushDialogMediator(Scope);
        }

        public Mediator Scope { get; }

        public void Dispose()
        {
            DialogStatus.PopDialogMediator();
        }
    }
}
