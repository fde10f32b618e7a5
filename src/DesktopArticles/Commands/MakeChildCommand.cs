/*
 * Turns every selected article into a child of one article that the user picks in a dialog.
 * CanExecuteCore allows this only when the selection is non-empty, writable and has no parent yet.
 * ExecuteCoreAsync asks for the parent and hands it to MakeChildOfAsync. That method reloads the
 * parent with its level and opens an edit on the selection. It then writes the parent and level in
 * one statement, may copy the parent's sub-articles, completes the edit with refreshed articles
 * and publishes a refresh event, disposing the edit on every path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Articles.ViewModels;
using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.CommonDialogs;
using Desktop.Common.Events;
using Desktop.Common.MainViews;
using Domain;
using Domain.Services;
using Frontend.WPF.Services;
using Frontend.Infrastructure.Notification;
using static Frontend.Infrastructure.Notification.Messenger;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Syntax;
using Integration.Concepts.Syntax;
using Languages;

namespace Desktop.Articles.Commands
{
	public sealed class MakeChildCommand : AsyncDesktopCommand
	{
		readonly IUserPermission userPermission;
		readonly IMessageBoxService messageBoxService;
		readonly Lazy<ICommonArticleDialogs> articleDialogs;
		readonly ISqlExecuter sqlExecuter;
		private readonly ICopySubsService copySubsService;
		private readonly IItemPropertyMapper<Article> articlePropertyMapper;
		private readonly IDbItemBuilderFactory builderFactory;
		private readonly IDbItemMapper<Article> dbMapper;

		public MakeChildCommand(Mediator scope, IUserPermission userPermission,
			IMessageBoxService messageBoxService, Lazy<ICommonArticleDialogs> articleDialogs, ISqlExecuter sqlExecuter,
			ICopySubsService copySubsService, IDbItemMapper<Article> dbMapper,
			IItemPropertyMapper<Article> articlePropertyMapper, IDbItemBuilderFactory builderFactory)
			: base(scope)
		{
			this.userPermission = userPermission;
			this.messageBoxService = messageBoxService;
			this.articleDialogs = articleDialogs;
			this.sqlExecuter = sqlExecuter;
			this.copySubsService = copySubsService;
			this.articlePropertyMapper = articlePropertyMapper;
			this.builderFactory = builderFactory;
			// Enablement depends on which articles are selected and on each one's read-only state
			// and parent, so it is re-evaluated when either the selection or an item changes.
			RefreshCanExecuteWhenSelectionChange<Article>();
			RefreshCanExecuteWhenItemChange<Article>();
			this.dbMapper = dbMapper;
		}

		public override string Title => Language.GetLang("LANG_BECOME_CHILD_OF_ARTICLE");

		protected override bool CanExecuteCore(object parameter)
		{
			var articles = Scope.For<Article>().Selection.Get();
			if (!articles.Any())
			{
				return false;
			}
			// An article that already has a parent disables the command for the whole selection,
			// and so does any read-only one.
			var parentRelation = dbMapper.GetRelation<Article>(x => x.Parent);
			return articles.All(a => !a.IsReadOnly(userPermission)) && !articles.Any(x => parentRelation.HasRelatedObjectFor(x));
		}

		protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
		{
			// No filter limits the choice, and a cancelled dialog ends the command with no change.
			var result = articleDialogs.Value.SelectSingleArticleWithReadPermission(Maybe<DbFilter>.Nothing);
			if (!result.UserClickedOk)
				return Task.CompletedTask;
			return MakeChildOfAsync(result.SelectedEntity, cancellationToken);
		}


		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			yield return new HasAtLeastWriteItemPermission(userPermission);
		}

		async Task MakeChildOfAsync(Article parent, CancellationToken cancellationToken)
		{
			var builder = builderFactory.Get<Article>();
			var articles = Scope.For<Article>().Selection.Get().ToList();
			// The parent is reloaded with its level's id so that parent.Level.Id can be written
			// below; the instance from the dialog is replaced.
			parent = await builder.GetItemAsync(parent.Id, new List<AttributeDefinition>
			{
				articlePropertyMapper.GetRelatedMapper(x => x.Level).GetDbProperty(x => x.Id)
			}, cancellationToken);

			// The edit is opened before the database write and is completed only after the write
			// succeeds.
			var edit =
				await Scope.For<Article>().Edit.BeginAsync(articles, cancellationToken);

			try
			{
				string q = "UPDATE article_table SET parent_id = ?, level_id = ? where article_id IN ({0})";
				// The ids are joined into the IN list, so ids 5 and 7 give "where article_id IN
				// (5,7)", while parent and level go in as parameters. A false result returns at
				// once, so the edit is disposed without being completed and no event is published.
				if (
					!await sqlExecuter.ExecuteNoneQueryParamsAsync(
						q.FormatWith(string.Join(",", articles.Select(a => a.Id))), cancellationToken, parent.Id,
						parent.Level.Id))
					return;

				q = "SELECT COUNT(*) AS Count FROM article_sub_article where parent_id = ?";
				var readerQueryResult =
					await sqlExecuter.ExecuteQueryParamsAsync(q, cancellationToken, parent.Id);
				int count = readerQueryResult.Get<int>("Count");

				// The question is asked only when the parent has sub-articles to copy. With zero
				// rows nothing is copied.
				if (count > 0 && messageBoxService.Confirm(Language.GetLang("LANG_COPY_SUBS_FROM_PARENT"), Title))
				{
					copySubsService.CopySubs(parent, articles);
				}

				// Reading the articles back picks up the new parent, level and any copied
				// sub-articles before the edit is completed with them.
				var articlesAfterModification = await builder.RefreshAsync(articles, cancellationToken);

				await edit.CompleteAsync(articlesAfterModification, cancellationToken);

				await GlobalMessenger.PublishAsync(new RefreshArticlesEvent(), cancellationToken);
			}
			finally
			{
				edit?.Dispose();
			}
		}
	}
}
