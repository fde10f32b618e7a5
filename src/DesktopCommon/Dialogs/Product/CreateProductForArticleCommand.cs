/*
 * Command that creates a product from the single selected article and then ties the product to
 * some of that article's occurrences. Execution runs two dialogs in order, first the new-product
 * dialog and then the assignment-option dialog, and stops if either is cancelled. The product is
 * then added through the scope's product Add operation. Its callback saves the product, runs the
 * chosen assignment strategy and reports the changed occurrence ids.
 */
using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Products;
using Desktop.Common.Firms.Services;
using Desktop.Common.MainViews;
using Desktop.Common.Occurrences;
using Desktop.Common.Products.Commands;
using Domain;
using Domain.Services.Products;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using System.Collections.Generic;
using System.Linq;

namespace Desktop.Common.Dialogs.Product
{
    public class CreateProductForArticleCommand : CreateProductCommandBase
    {
        private readonly IPerspectiveModule module;
        private readonly DbItemPersisterBase<Domain.Product> productPersister;
        private readonly ICreateProductService createProductService;

        public CreateProductForArticleCommand(Mediator scope, ISqlExecuterWithParams executer, IPerspectiveModule module, DbItemBuilder<Firm> firmBuilder, IUser user, ICreateFirmDialogService firmDialogService, DbItemPersisterBase<Firm> firmPersister, DbItemPersisterBase<Domain.Product> productPersister, ICreateProductService createProductService, IItemCache itemCache, IMessageBoxService messageBoxService, IProductDisplayablePropertyMapperSettings propertyMapperSettings)
            : base(scope, executer, user, firmBuilder, firmDialogService, firmPersister, itemCache, messageBoxService, propertyMapperSettings)
        {
            this.module = module;
            this.productPersister = productPersister;
            this.createProductService = createProductService;

            // Re-evaluates CanExecute when the article selection changes or an article itself
            // changes, since both feed CanExecuteCore.
            RefreshCanExecuteWhenSelectionChange<Article>();
            RefreshCanExecuteWhenItemChange<Article>();
        }

        public override string Title
        {
            get { return Languages.Language.GetLang("LANG_NEW_PRODUCT"); }
        }

        protected override bool CanExecuteCore(object parameter)
        {
            var hasTheCreatePermission = User.WritableResponsibilitiesForProducts.Any();
            var selectedArticles = Scope.For<Article>().Selection.Get();

            // Enabled only for exactly one selected article that is already saved. That article
            // must also be writable by the user, unless the user holds at least one writable
            // product responsibility.
            return selectedArticles.Count == 1 &&
                   !selectedArticles.First().IsNew &&
                   (!selectedArticles.First().IsReadOnly(User) || hasTheCreatePermission);
        }

        protected override void OnExecuteCreateProductCommand(object parameter)
        {
            var selectedArticle = Scope.For<Article>().Selection.Get().First();

            var product = ShowNewProductDialog(selectedArticle);

            // A null product means the dialog was closed without creating one.
            if (product == null)
            {
                return;
            }

            var selectedOption = createProductService.ShowCreateProductForArticleDialog(selectedArticle);
            if (selectedOption.Cancelled)
            {
                return;
            }

            Scope.For<Domain.Product>().Add.Execute(new[] { product }, p =>
            {
                IAssignProductResult methodResult;
                // Short-circuits, so if saving fails the strategy never runs; Assign needs the
                // saved product's Id. Either failure returns false and skips the notification.
                if (!productPersister.Save(p) || !(methodResult = selectedOption.GetMethod().Assign(p)).IsSuccessfull)
                {
                    return false;
                }

                // Tells views which occurrences now point to the new product. The list is empty
                // when the chosen strategy changed nothing.
                new Notifier(Scope, module).NotifyOccurrenceChanges(methodResult.AffectedOccurrenceIds);
                return true;
            });
        }
        
        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() {
            return new List<IStaticPermissionCheck>() { new HasAtLeastLimitedEquipmentPermission(User)  };
        }
    }
}
