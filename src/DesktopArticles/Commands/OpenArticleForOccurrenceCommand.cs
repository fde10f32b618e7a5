/*
 * Opens the article linked to the first selected occurrence. The command is enabled only while
 * occurrences have focus and the first selected one has an article. Before opening,
 * TryGetArticleFromOccurrencePane builds the list the dialog can move through from the articles in
 * the shown occurrence list view, starting at the opened article. The dialog opens with
 * SelectAndOpen behavior.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.DialogServices;
using Desktop.Common.Events;
using Desktop.Common.MainViews;
using Desktop.Common.Occurrences;
using Domain;
using Frontend.Controls.WPF.ParametricItemList;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Articles.Commands
{
	public sealed class OpenArticleForOccurrenceCommand : AsyncDesktopCommand
	{
		private readonly IPerspectiveModule perspectiveModule;
		private readonly IUserPermission permission;
		private readonly IArticleDialogService articleDialogService;

		public OpenArticleForOccurrenceCommand(Frontend.Infrastructure.Notification.Mediator scope,
			IPerspectiveModule perspectiveModule, IUserPermission permission,
			IArticleDialogService articleDialogService) : base(scope)
		{
			this.perspectiveModule = perspectiveModule;
			this.permission = permission;
			this.articleDialogService = articleDialogService;
			RefreshCanExecuteWhenSelectionChange<Occurrence>();
			RefreshCanExecuteWhenFocusChange();
		}

		public override string Title => Language.GetLang("LANG_OPEN_ARTICLE");

		protected override bool CanExecuteCore(object parameter)
		{
			return HasValidSelection();
		}

		protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
		{
			Article article;
			if (Scope.For<Occurrence>().Selection.Get().Any())
			{
				var occurrence = Scope.For<Occurrence>().Selection.Get().First();
				article = occurrence.Article;
			}
			else
			{
				throw new ArgumentOutOfRangeException(parameter.ToString());
			}

			List<Article> articles;
			// The method returns false on every path, so execution always goes on to the dialog
			// with the list it placed in articles.
			if (TryGetArticleFromOccurrencePane(article, out articles))
				return Task.CompletedTask;

			return articleDialogService
				.OpenArticleDialogAsync(article, articles, DialogSelectionBehavior.SelectAndOpen, cancellationToken);
		}

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			return new List<IStaticPermissionCheck>() {
				new HasAtLeastReadItemPermission(permission)
			};
		}

		private bool HasValidSelection()
		{
			if (Scope.Focus.FocusedEntityType != typeof(Occurrence) ||
				Scope.For<Occurrence>().Selection.Get().Empty())
				return false;

			// An occurrence without an article disables the command, since there would be nothing
			// to open.
			if (Scope.For<Occurrence>().Selection.Get().First().Article == null)
				return false;

			return true;
		}

		private bool TryGetArticleFromOccurrencePane(Article article, out List<Article> articles)
		{
			Type articlesPerspective = typeof(OccurrenceListViewModel);
			var viewModel = perspectiveModule.Views.GetIfShown(articlesPerspective)?.ViewModel as OccurrenceListViewModel;
			if (viewModel == null)
			{
				// With no shown view, or a view with no items, the list is empty.
				articles = new List<Article>();
				return false;
			}
			if (viewModel.Items.IsNullOrEmpty())
			{
				articles = new List<Article>();
				return false;
			}

			articles = viewModel.Items.Select(i => i.Item.Article).IgnoreNulls().ToList();
			// The list is reordered so that the opened article comes first. For pane articles [A,
			// B, C], opening B gives [B, C] and drops those before it, while opening D, which is
			// not listed, gives [D, A, B, C]. IndexOf finds the first match, so when several
			// occurrences share the article the list starts at the first of them.
			var index = articles.IndexOf(article);
			if (index < 0)
			{
				articles.Insert(0, article);
			}
			else
			{
				articles = articles.Skip(index).ToList();
			}

			return false;
		}
	}
}
