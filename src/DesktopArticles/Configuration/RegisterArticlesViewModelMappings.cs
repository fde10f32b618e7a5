using Desktop.Articles.ViewModels;
using Desktop.Common.ModuleRegistration;
using Desktop.Common.Occurrences;
using Desktop.Common.ViewModels;
using Domain;

namespace Desktop.Articles.Configuration
{
    /// <summary>
    /// Links the article and occurrence list panes (which the open-article commands read) to the
    /// items they show.
    /// </summary>
    public class RegisterArticlesViewModelMappings : INeedToRegisterViewModelMappings
    {
        public void RegisterViewModelMappings()
        {
            ViewModelMapper.AddViewModelTypeMapping(typeof(ArticleListViewModel), typeof(Article));
            ViewModelMapper.AddViewModelTypeMapping(typeof(OccurrenceListViewModel), typeof(Occurrence));
        }
    }
}
