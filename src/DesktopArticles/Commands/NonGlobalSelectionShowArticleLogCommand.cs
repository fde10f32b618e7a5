using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Events;
using Desktop.Common.MainViews;
using Domain;
using Frontend.Infrastructure.Notification;
using static Frontend.Infrastructure.Notification.Messenger;
using Infrastructure.ORM;

namespace Desktop.Articles.Commands
{
	/// <summary>
	/// Opens the change log of the article handed in as the parameter.
	/// </summary>
	public class NonGlobalSelectionShowArticleLogCommand : AsyncDesktopCommand
	{
		public NonGlobalSelectionShowArticleLogCommand(Mediator scope) : base(scope) { }

		public override string Title => Languages.Language.GetLang("LANG_SHOW_LOG");


		protected override bool CanExecuteCore(object parameter)
		{
			// Requires a parameter whose exact runtime type is Article; subclasses do not qualify.
			return parameter != null && parameter.GetType() == typeof(Article);
		}

		protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
		{
			// The article is the one handed in, not the scope's selection.
			var article = parameter as Article;
			if (article == null)
				return Task.CompletedTask;

			return DialogRequest.ShowArticleLogDialogAsync(article.Id, cancellationToken);
		}

		/// <summary>
		/// No minimum permission is required.
		/// </summary>
		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			return EmptyPermissionChecks;
		}

		public static object VulcanWindowSource { get; set; }
	}
}
