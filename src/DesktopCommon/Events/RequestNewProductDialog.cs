using Domain;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Events
{
    /// <summary>
    /// Asks for the new-product dialog on a product not yet saved; as with
    /// <see cref="RequestFileDialog"/>, the handler answers through the message: it fills in the
    /// product and sets DialogResult, which the caller reads once publishing returns.
    /// </summary>
    public sealed class RequestNewProductDialog
    {
        private RequestNewProductDialog(Mediator scope, Product product)
        {
            Scope = scope;
            Product = product;
        }

        public Mediator Scope { get; }
        public Product Product { get; }
        public bool DialogResult { get; set; }

        /// <summary>True when the user confirmed the dialog; false when nobody answered or it was cancelled.</summary>
        public static bool ShowDialog(Mediator scope, Product product)
        {
            var message = new RequestNewProductDialog(scope, product);
            Messenger.GlobalMessenger.Publish(message);
            return message.DialogResult;
        }
    }
}
