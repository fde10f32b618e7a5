using System;
using System.Windows.Input;
using Domain;
using Frontend.Infrastructure.BugReporting;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Articles.ProductDialog
{
    /// <summary>
    /// Shows a product in the product dialog, read by its id; the next and previous commands of the
    /// list it was opened from step through the list, which then loads the next product here.
    /// </summary>
    public class OpenDialog
    {
        private readonly IDbItemBuilder<Product> productBuilder;
        private readonly IErrorHandler errorHandler;
        private readonly ProductDialogViewModel viewModel = new ProductDialogViewModel();
        private ProductDialogView view;

        public OpenDialog(IDbItemBuilder<Product> productBuilder, IErrorHandler errorHandler)
        {
            this.productBuilder = productBuilder;
            this.errorHandler = errorHandler;
        }

        public ProductDialogViewModel ViewModel => viewModel;

        /// <summary>Loads the product and shows the dialog, with the list's next and previous commands.</summary>
        public void Open(int productId, ICommand goNextCommand, ICommand goPrevCommand)
        {
            viewModel.GoNextCommand = goNextCommand;
            viewModel.GoPrevCommand = goPrevCommand;
            if (!Load(productId))
            {
                return;
            }

            view = new ProductDialogView { DataContext = viewModel };
            view.Closed += (sender, args) => view = null;
            view.Show();
        }

        /// <summary>Shows the product with the id in the dialog; an id that reads no product is reported.</summary>
        public bool Load(int productId)
        {
            try
            {
                var product = productBuilder.GetItem(productId);
                if (product == null)
                {
                    errorHandler.HandleError(Language.GetLang("LANG_PRODUCT_NOT_FOUND") + " " + productId);
                    return false;
                }

                viewModel.Product = product;
                return true;
            }
            catch (Exception exception)
            {
                errorHandler.HandleException(exception);
                return false;
            }
        }
    }
}
