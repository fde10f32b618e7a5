using System.Windows.Input;
using Domain;
using Domain.Services.DynGUI;
using Frontend.WPF.ViewModels;

namespace Desktop.Articles.ArticleDialog
{
    /// <summary>The article the article dialog shows, its specification fields, and the list's next and previous commands.</summary>
    public class ArticleDialogViewModel : ViewModel
    {
        private int articleId;
        private string number;
        private string name;

        public int ArticleId
        {
            get => articleId;
            private set => SetProperty(ref articleId, value);
        }

        public string Number
        {
            get => number;
            private set => SetProperty(ref number, value);
        }

        public string Name
        {
            get => name;
            private set => SetProperty(ref name, value);
        }

        public IArticleFieldDataManager Fields { get; private set; }

        public ICommand GoNextCommand { get; set; }

        public ICommand GoPrevCommand { get; set; }

        /// <summary>The dialog that shows this view model; it reads the articles that <see cref="Load"/> asks for.</summary>
        internal OpenDialog Opener { get; set; }

        /// <summary>Shows another article in the open dialog.</summary>
        public void Load(Article article)
        {
            Opener?.Load(article.Id);
        }

        public void Show(int id, string articleNumber, string articleName, IArticleFieldDataManager fields)
        {
            Fields = fields;
            ArticleId = id;
            Number = articleNumber;
            Name = articleName;
        }
    }
}
