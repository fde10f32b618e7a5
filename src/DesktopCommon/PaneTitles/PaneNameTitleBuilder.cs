using System.Collections.Generic;
using System.Linq;
using Domain.Services.Filter;

namespace Desktop.Common.PaneTitles
{
    /// <summary>A title that is the pane's name alone.</summary>
    public class PaneNameTitleBuilder : ITitleBuilder
    {
        public PaneNameTitleBuilder(string paneName)
        {
            Title = new Title { PaneName = paneName };
        }

        public Title Title { get; }

        public virtual void UpdateSelectionTitleBasedOn<T>(IEnumerable<T> selection)
        {
        }

        public virtual void UpdateSearchTitleFor(ISearch search)
        {
        }

        public void ClearSearchTitle() => Title.SearchTitle = null;

        public void ClearSelectionTitle() => Title.SelectionTitle = null;
    }

    /// <summary>A title of the pane's name and its selection, worded by the title rules.</summary>
    public class PaneNameSelectionTitleBuilder : PaneNameTitleBuilder
    {
        public PaneNameSelectionTitleBuilder(string paneName, SupportsMultiSelection supportsMultiSelection, ITitleGenerationRules titleGenerationRules)
            : base(paneName)
        {
            SupportsMultiSelection = supportsMultiSelection;
            TitleGenerationRules = titleGenerationRules;
        }

        protected SupportsMultiSelection SupportsMultiSelection { get; }

        protected ITitleGenerationRules TitleGenerationRules { get; }

        public override void UpdateSelectionTitleBasedOn<T>(IEnumerable<T> selection) =>
            Title.SelectionTitle = TitleGenerationRules.GetSelectionTitle(selection?.ToList() ?? new List<T>(), SupportsMultiSelection);
    }

    /// <summary>A title of the pane's name, its selection and its search.</summary>
    public class PaneNameSelectionAndSearchTitleBuilder : PaneNameSelectionTitleBuilder
    {
        public PaneNameSelectionAndSearchTitleBuilder(string paneName, SupportsMultiSelection supportsMultiSelection, ITitleGenerationRules titleGenerationRules)
            : base(paneName, supportsMultiSelection, titleGenerationRules)
        {
        }

        public override void UpdateSearchTitleFor(ISearch search) => Title.SearchTitle = TitleGenerationRules.GetSearchTitle(search);
    }
}
