using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Product;
using Domain;
using Infrastructure.Data;

namespace Desktop.Common.Products
{
    /// <summary>The ways a new product of an article can be assigned to the article's occurrences.</summary>
    public enum AssignProductOption
    {
        None,
        AllOccurrences,
        AllOccurrencesWithoutProduct,
        SelectedOccurrences,
        SelectedAndAllWithoutProduct
    }

    /// <summary>
    /// The answer of the create-product-for-article dialog: cancelled, or the assignment chosen
    /// for the article and the occurrences selected with it.
    /// </summary>
    public sealed class CreateProductForArticleChoice
    {
        private readonly ISqlExecuterWithParams executer;
        private readonly Article article;
        private readonly IList<Occurrence> selectedOccurrences;
        private readonly AssignProductOption? option;

        public CreateProductForArticleChoice(ISqlExecuterWithParams executer, Article article, IList<Occurrence> selectedOccurrences, AssignProductOption? option)
        {
            this.executer = executer;
            this.article = article;
            this.selectedOccurrences = selectedOccurrences;
            this.option = option;
        }

        /// <summary>True when the user closed the dialog without a choice.</summary>
        public bool Cancelled => option == null;

        /// <summary>The assignment of the chosen option.</summary>
        public IAssignProduct GetMethod()
        {
            switch (option)
            {
                case AssignProductOption.None:
                    return new AssignToNone();
                case AssignProductOption.AllOccurrences:
                    return new AssignToAllOccurrencesOfItem(executer, article);
                case AssignProductOption.AllOccurrencesWithoutProduct:
                    return new AssignToAllWithoutProductForItem(executer, article);
                case AssignProductOption.SelectedOccurrences:
                    return new AssignToSpecificOccurrences(executer, selectedOccurrences);
                case AssignProductOption.SelectedAndAllWithoutProduct:
                    return new AssignToOccurrencesWithoutProductForItem(executer, article, selectedOccurrences);
                default:
                    throw new InvalidOperationException("The dialog was cancelled.");
            }
        }
    }
}
