/*
 * Opens the article dialog from whichever entity type has focus. With an article focused and
 * selected, it opens the first selected article, and the dialog can move through the articles
 * listed in the shown article list view. With an occurrence focused and selected, it opens that
 * occurrence's article with no list. Enablement and dispatch use the same focus-and-selection
 * checks, and the article case is tried first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Articles.ViewModels;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.DialogServices;
using Desktop.Common.Events;
using Desktop.Common.MainViews;
using Domain;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using static Frontend.Infrastructure.Notification.Messenger;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Articles.Commands
{
	public sealed class OpenArticleCommand : AsyncDesktopCommand
	{
		private readonly IPerspectiveModule perspectiveModule;
		private readonly IUserPermission permission;
		private readonly IArticleDialogService articleDialogService;

		public OpenArticleCommand(Mediator scope, IPerspectiveModule perspectiveModule, IUserPermission permission,
			IArticleDialogService articleDialogService) : base(scope)
		{
			this.perspectiveModule = perspectiveModule;
			this.permission = permission;
			this.articleDialogService = articleDialogService;
			RefreshCanExecuteWhenSelectionChange<Article>();
			// Focus is watched because the checks below compare the focused entity type, not only
			// the selection.
			RefreshCanExecuteWhenFocusChange();
		}

		public override string Title => Language.GetLang("LANG_OPEN_ARTICLE");

		protected override bool CanExecuteCore(object parameter)
		{
			return HasValidSelection();
		}

		protected override async Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
		{
			if (HasArticleSelection())
			{
				await OpenSelectedArticleInArticleListAsync(cancellationToken);
				return;
			}
			if (HasOccurrenceSelection())
			{
				await OpenByOccurrenceAsync(cancellationToken);
			}
		}

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			return new List<IStaticPermissionCheck>() {
				new HasAtLeastReadItemPermission(permission)
			};
		}

		private async Task OpenSelectedArticleInArticleListAsync(System.Threading.CancellationToken cancellationToken)
		{
			var article = Scope.For<Article>().Selection.Get().First();
			Type articlesPerspective = typeof(ArticleListViewModel);
			// If the article list view is not shown, or shows no items, the command returns
			// without opening anything.
			var viewModel = perspectiveModule.Views.GetIfShown(articlesPerspective)?.ViewModel as ArticleListViewModel;
			if (viewModel == null)
				return;
			if (viewModel.Items.IsNullOrEmpty())
				return;

			// Rows without an item are dropped from the list the dialog can move through.
			var articles = viewModel.Items.Select(i => i.Item).IgnoreNulls().ToList();

			await articleDialogService
				.OpenArticleDialogAsync(article, articles, DialogSelectionBehavior.KeepOpened, cancellationToken);
		}

		private Task OpenByOccurrenceAsync(
			System.Threading.CancellationToken cancellationToken)
		{
			// The empty sequence gives the dialog no other articles to move to.
			var article = Scope.For<Occurrence>().Selection.Get().First().Article;
			return articleDialogService
				.OpenArticleDialogAsync(article, Enumerable.Empty<Article>(), DialogSelectionBehavior.KeepOpened, cancellationToken);
		}

		private bool HasValidSelection()
		{
			return HasArticleSelection() || HasOccurrenceSelection();
		}

		private bool HasOccurrenceSelection()
		{
			// Each check needs the focus to be on that exact type, so a selection in an unfocused
			// view does not count.
			return Scope.Focus.FocusedEntityType == typeof(Occurrence) && Scope.For<Occurrence>().Selection.Get().Any();
		}

		private bool HasArticleSelection()
		{
			return Scope.Focus.FocusedEntityType == typeof(Article) && Scope.For<Article>().Selection.Get().Any();
		}
	}
}
