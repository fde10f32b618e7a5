using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Domain;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Dialogs;
using Infrastructure.Data;
using Languages;

namespace Desktop.Common.Products
{
    /// <summary>
    /// Shows the create-product-for-article dialog: one option per way of assigning the new product;
    /// the options on the selected occurrences are offered when occurrences of the article are
    /// selected in the scope.
    /// </summary>
    public class CreateProductService : ICreateProductService
    {
        private readonly Mediator scope;
        private readonly ISqlExecuterWithParams executer;

        public CreateProductService(Mediator scope, ISqlExecuterWithParams executer)
        {
            this.scope = scope;
            this.executer = executer;
        }

        public CreateProductForArticleChoice ShowCreateProductForArticleDialog(Article article)
        {
            var selectedOccurrences = scope.For<Occurrence>().Selection.Get().Where(o => o.ArticleId == article.Id).ToList();
            var options = new List<AssignProductOption>
            {
                AssignProductOption.None, AssignProductOption.AllOccurrences, AssignProductOption.AllOccurrencesWithoutProduct
            };
            if (selectedOccurrences.Any())
            {
                options.Add(AssignProductOption.SelectedOccurrences);
                options.Add(AssignProductOption.SelectedAndAllWithoutProduct);
            }

            return new CreateProductForArticleChoice(executer, article, selectedOccurrences, ShowOptions(options));
        }

        private static AssignProductOption? ShowOptions(IEnumerable<AssignProductOption> options)
        {
            var window = new DialogWindow(OwnerType.Self) { Title = Language.GetLang("LANG_NEW_PRODUCT"), SizeToContent = SizeToContent.WidthAndHeight };
            var panel = new StackPanel { Margin = new Thickness(8) };
            var radios = options.Select(option => new RadioButton
            {
                Content = Language.GetLang("LANG_ASSIGN_PRODUCT_" + option.ToString().ToUpperInvariant()),
                Tag = option,
                IsChecked = option == AssignProductOption.None,
                Margin = new Thickness(0, 2, 0, 2)
            }).ToList();
            radios.ForEach(radio => panel.Children.Add(radio));

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            var ok = new Button { Content = Language.GetLang("LANG_OK"), MinWidth = 80, IsDefault = true };
            ok.Click += (sender, args) => window.DialogResult = true;
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = Language.GetLang("LANG_CANCEL"), MinWidth = 80, IsCancel = true, Margin = new Thickness(6, 0, 0, 0) });
            panel.Children.Add(buttons);
            window.Content = panel;

            if (window.ShowDialog() != true)
            {
                return null;
            }
            return (AssignProductOption) radios.First(radio => radio.IsChecked == true).Tag;
        }
    }
}
