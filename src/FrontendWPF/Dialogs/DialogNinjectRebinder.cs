using System;
using System.Linq;
using Frontend.Infrastructure.Notification;
using Ninject;
using Ninject.Planning.Bindings;

namespace Frontend.WPF.Dialogs
{
    /// <summary>
    /// While it lives, the container hands out the scope of the innermost open dialog
    /// (<see cref="DialogStatus"/>) for <see cref="Mediator"/>, so the view models a dialog request
    /// creates share that dialog's selection; disposing puts the former bindings back.
    /// </summary>
    public sealed class DialogNinjectRebinder : IDisposable
    {
        private readonly IKernel kernel;
        private readonly IBinding[] formerBindings;

        public DialogNinjectRebinder(IKernel kernel)
        {
            var dialogMediator = DialogStatus.GetDialogMediator();
            if (kernel == null || dialogMediator == null)
            {
                return;
            }

            this.kernel = kernel;
            formerBindings = kernel.GetBindings(typeof(Mediator)).ToArray();
            kernel.Rebind<Mediator>().ToConstant(dialogMediator);
        }

        public void Dispose()
        {
            if (kernel == null)
            {
                return;
            }

            kernel.Unbind<Mediator>();
            foreach (var binding in formerBindings)
            {
                kernel.AddBinding(binding);
            }
        }
    }
}
