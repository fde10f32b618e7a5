using System.Collections.Generic;
using System.Linq;
using Domain;
using Frontend.Controls.WPF.TreeView;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Types;

namespace Desktop.Common.Articles
{
    /// <summary>
    /// Shows the article levels as a tree: levels without a parent are the roots, each level's
    /// children are nested beneath it, sorted by number.
    /// </summary>
    public class ArticleLevelTreeWidgetViewModel : TreeViewWidgetViewModel
    {
        private readonly IDbItemBuilder<ArticleLevel> builder;
        private readonly bool isExpanded;

        public ArticleLevelTreeWidgetViewModel(IDbItemBuilder<ArticleLevel> builder, IItemPropertyMapperFactory propertyMapperFactory, bool isExpanded)
            : base(new TreeViewWidgetView(), new List<ITreeItemViewModel>(), UseVirtualization.Yes, false, null)
        {
            this.builder = builder;
            this.isExpanded = isExpanded;
        }

        public ArticleLevelTreeWidgetViewModel ReloadItems()
        {
            var levels = builder.Get();
            System.Func<ArticleLevel, ITreeItemViewModel<ArticleLevel>> factory = l => new BaseTreeItemViewModel<ArticleLevel>(l, new BaseTreeViewItemView(), isExpanded);
            System.Func<ArticleLevel, string> label = l => l.Number + " " + l.Name;

            Source = levels.Where(l => !l.ParentId.HasValue)
                .OrderBy(l => l.Number)
                .ToTreeView(factory)
                .WithLabel(label)
                .RecursiveChildren(parent => levels.Where(l => l.ParentId == parent.Id).OrderBy(l => l.Number).ToTreeView(factory).WithLabel(label))
                .Cast<ITreeItemViewModel>()
                .ToList();
            return this;
        }
    }
}
