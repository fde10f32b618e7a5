using System.Collections.Generic;
using Domain;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Property;
using Infrastructure.ORM;
using Languages;
using Torvoza.Galtenix.View;

namespace Desktop.Common.Commands
{
    /// <summary>
    /// Picks one article for a property row (the command's parameter): the chosen article becomes
    /// the row's value; cancelling leaves the row as it was.
    /// </summary>
    public class SelectSingleArticleCommand : DesktopCommand
    {
        private readonly IDbItemBuilderFactory builderFactory;

        public SelectSingleArticleCommand(Mediator scope, IDbItemBuilderFactory builderFactory) : base(scope)
        {
            this.builderFactory = builderFactory;
        }

        public override string Title => Language.GetLang("LANG_ARTICLE");

        protected override bool CanExecuteCore(object parameter) => parameter is IProperty;

        protected override void ExecuteCore(object parameter)
        {
            var article = SelectorDialog.Show(Title, builderFactory.Get<Article>().Get(), nameof(Article.NumberAndName));
            if (article != null)
                ((IProperty) parameter).Value = article;
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
    }
}
