using System.Windows.Input;
using Domain;
using Frontend.WPF.ViewModels;

namespace Desktop.Articles.ProductDialog
{
    /// <summary>The product the product dialog shows, and the list's next and previous commands.</summary>
    public class ProductDialogViewModel : ViewModel
    {
        private Product product;

        public Product Product
        {
            get => product;
            set
            {
                SetProperty(ref product, value);
                Notify(nameof(Number));
                Notify(nameof(Name));
            }
        }

        public string Number => product?.Number;

        public string Name => product?.Name;

        public ICommand GoNextCommand { get; set; }

        public ICommand GoPrevCommand { get; set; }
    }
}
