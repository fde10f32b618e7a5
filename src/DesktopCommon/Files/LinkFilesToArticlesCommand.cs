/*
 * Links files chosen in the file dialog to the selected articles. ExecuteCore passes the article
 * selection to the base dialog flow. When files are picked, OnLinkFilesToEntities reads each as an
 * ArticleFile, links it to every article and saves it, then raises one article edit notification.
 * Execution needs an editable selection and at least write equipment permission.
 */
namespace Desktop.Common.Files
{
	using System;
	using System.Collections.Generic;
	using Domain;
	using Infrastructure.ORM.Attribute;
	using Infrastructure.ORM.Property.Mapper;
	using System.Linq;
	using Desktop.Common.Commands;
	using Desktop.Common.Commands.StaticRules;
	using Domain.Services.Files;
	using Frontend.Infrastructure.Notification;
	using Infrastructure.Extensions;
	using Infrastructure.ORM;

	public class LinkFilesToArticlesCommand : LinkFilesCommandBase<Article>
	{
		private readonly IUserPermission userPermission;
		private readonly IFilePersisterServiceFactory filePersisterFactory;
		private readonly SimpleFileProgress fileProgress;

		public LinkFilesToArticlesCommand(Mediator scope, IUserPermission userPermission, Lazy<IGenericFileService> genericFileService, IFilePersisterServiceFactory filePersisterFactory, Lazy<IFileClassificationService> classificationService, IItemPropertyMapperFactory itemPropertyMapperFactory, IDbItemBuilderFactory itemMapperBuilderFactory, Lazy<ILegacyDialog> legacyDialog, SimpleFileProgress fileProgress)
			: base(scope, genericFileService, classificationService, legacyDialog, itemPropertyMapperFactory, itemMapperBuilderFactory)
		{
			this.userPermission = userPermission;
			this.filePersisterFactory = filePersisterFactory;
			this.fileProgress = fileProgress;
			// Title is looked up from TitleConstant each time it is read, so changing the property
			// later changes the displayed title.
			this.TitleConstant = "LANG_LINK_TO_FILES";
		}

		public string TitleConstant { get; set; }

		public override string Title => Languages.Language.GetLang(this.TitleConstant);

		protected override bool CanExecuteCore(object parameter)
		{
			return this.HaveEditableSelection(this.userPermission);
		}

		protected override void ExecuteCore(object parameter)
		{
			var articles = this.Scope.For<Article>().Selection.Get();
			this.LinkFilesToEntities(articles);
		}

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			return new List<IStaticPermissionCheck>
			{
				new HasAtLeastWriteEquipmentPermission(this.userPermission),
			};
		}

		protected override void OnLinkFilesToEntities(IEnumerable<Article> articles, IEnumerable<FileMeta> selectedFiles)
		{
			// The articles are listed once because they are walked again for every file and then
			// sent with the edit event.
			var articlesList = articles.AsList();
			foreach (var fileMeta in selectedFiles)
			{
				if (fileMeta == null)
				{
					continue;
				}
				var file = this.GenericFileService.Value.ReadAs<ArticleFile>(fileMeta);
				if (file == null)
				{
					continue;
				}
				var data = new FileData(file);
				foreach (var article in articlesList)
				{
					data.LinkTo(article);
				}
				// One save per file: two files linked to three articles give six LinkTo calls but
				// only two saves.
				this.filePersisterFactory.GetFor(fileMeta, data).Save(this.fileProgress);
			}
			// Fired once after all files are handled, even if every file was skipped.
			this.Scope.For<Article>().Edit.After.Fire(articlesList);
		}
	}
}
