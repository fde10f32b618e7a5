using Desktop.Common.Commands;
using Desktop.Common.Events;
using Desktop.Common.Firms.Services;
using Domain;
using Domain.Services.Products;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;

namespace Desktop.Common.Products.Commands
{
    /// <summary>
    /// Base of the commands that create a product: the new-product dialog on a product of an
    /// article, and the signed-in user the permission rules ask. The firm services are taken for
    /// the subclasses' constructors; no first-commit file calls a member of them.
    /// </summary>
    public abstract class CreateProductCommandBase : DesktopCommand
    {
        protected CreateProductCommandBase(Mediator scope, ISqlExecuterWithParams executer, IUser user, DbItemBuilder<Firm> firmBuilder,
            ICreateFirmDialogService firmDialogService, DbItemPersisterBase<Firm> firmPersister, IItemCache itemCache,
            IMessageBoxService messageBoxService, IProductDisplayablePropertyMapperSettings propertyMapperSettings)
            : base(scope)
        {
            User = user;
        }

        /// <summary>The signed-in user.</summary>
        protected IUser User { get; }

        protected override void ExecuteCore(object parameter)
        {
            OnExecuteCreateProductCommand(parameter);
        }

        protected abstract void OnExecuteCreateProductCommand(object parameter);

        /// <summary>
        /// A new, unsaved product of the article as the user filled it in the new-product dialog;
        /// null when the dialog was cancelled.
        /// </summary>
        protected Domain.Product ShowNewProductDialog(Article article)
        {
            var product = new Domain.Product { ArticleId = article.Id, Article = article };
            return RequestNewProductDialog.ShowDialog(Scope, product) ? product : null;
        }
    }
}
