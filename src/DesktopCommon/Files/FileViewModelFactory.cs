/*
 * Builds file view models for a given file and dialog context and supplies every other dependency
 * from fields held by the factory. Most dependencies arrive wrapped in Lazy, so none of those
 * services is created when the factory is built. Each one is resolved on the first Create call,
 * and Lazy caches the value so later calls reuse it. The application object is the only dependency
 * taken directly.
 */
namespace Desktop.Common.Files
{
	using System;
	using Domain;
	using Domain.Services;
	using Domain.Services.Files;
	using Frontend.Controls.WPF;
	using Frontend.Controls.WPF.GridListView.Builders;
	using Frontend.Infrastructure;
	using Frontend.Infrastructure.Notification;
	using Frontend.WPF.Utils;
	using Infrastructure.Extensions;
	using Infrastructure.ORM;
	using Infrastructure.ORM.Property.Mapper;
	using Responsibilities = Domain.Services.Responsibilities;

	public sealed class FileViewModelFactory
	{
		/// <summary>
		/// Each Lazy field is read only in Create, through Value.
		/// </summary>
		private readonly Lazy<Mediator> scope;
		private readonly Lazy<GetMainWindow> getMainWindow;
		private readonly Lazy<IUiThreadMarshaller> threadMarshaller;
		private readonly Lazy<IFileService> fileService;
		private readonly Lazy<IGenericFileService> genericFileService;
		private readonly Lazy<IDesktopGenericFileService> desktopGenericFileService;
		private readonly Lazy<IDbItemBuilderFactory> itemMapperBuilderFactory;
		private readonly Lazy<IItemPropertyMapperFactory> propertyMapperFactory;
		private readonly Lazy<IProjectService> projectService;
		private readonly Lazy<IUserPermission> user;
		private readonly Lazy<Desktop.Common.CommonDialogs.ICommonArticleDialogs> articleDialog;
		private readonly Lazy<ILegacyDialog> legacyDialog;
		private readonly Lazy<IErrorPresenter> errorPresenter;
		private readonly Lazy<IFilePersisterServiceFactory> filePersisterServiceFactory;
		private readonly Lazy<Responsibilities.IResponsibilityService> responsibilityService;
		private readonly Lazy<IColumnBuilderFactory> columnBuilderFactory;
		/// <summary>
		/// Held directly rather than lazily, so it must already exist when the factory is
		/// constructed.
		/// </summary>
		private readonly IGaltenixClientApplication application;
		private readonly Lazy<Desktop.Common.MainViews.IPerspectiveModule> module;

		/// <summary>
		/// Only stores references; nothing is resolved here.
		/// </summary>
		public FileViewModelFactory(
			Lazy<Mediator> scope,
			Lazy<GetMainWindow> getMainWindow,
			Lazy<IUiThreadMarshaller> threadMarshaller,
			Lazy<IFileService> fileService,
			Lazy<IGenericFileService> genericFileService,
			Lazy<IDesktopGenericFileService> desktopGenericFileService,
			Lazy<IDbItemBuilderFactory> itemMapperBuilderFactory,
			Lazy<IItemPropertyMapperFactory> propertyMapperFactory,
			Lazy<IProjectService> projectService,
			Lazy<IUserPermission> user,
			Lazy<Desktop.Common.CommonDialogs.ICommonArticleDialogs> articleDialog,
			Lazy<ILegacyDialog> legacyDialog,
			Lazy<IErrorPresenter> errorPresenter,
			Lazy<IFilePersisterServiceFactory> filePersisterServiceFactory,
			Lazy<Responsibilities.IResponsibilityService> responsibilityService,
			Lazy<IColumnBuilderFactory> columnBuilderFactory,
			IGaltenixClientApplication application,
			Lazy<Desktop.Common.MainViews.IPerspectiveModule> module)
		{
			this.scope = scope;
			this.getMainWindow = getMainWindow;
			this.threadMarshaller = threadMarshaller;
			this.fileService = fileService;
			this.genericFileService = genericFileService;
			this.desktopGenericFileService = desktopGenericFileService;
			this.itemMapperBuilderFactory = itemMapperBuilderFactory;
			this.propertyMapperFactory = propertyMapperFactory;
			this.projectService = projectService;
			this.user = user;
			this.articleDialog = articleDialog;
			this.legacyDialog = legacyDialog;
			this.errorPresenter = errorPresenter;
			this.filePersisterServiceFactory = filePersisterServiceFactory;
			this.responsibilityService = responsibilityService;
			this.columnBuilderFactory = columnBuilderFactory;
			this.application = application;
			this.module = module;
		}

		/// <summary>
		/// The caller supplies only the file and the dialog context, and the dialog context is
		/// passed on without a check.
		/// </summary>
		public FileViewModel Create(FileMeta file, DialogContext dialogContext)
		{
			// This check runs first, so it happens before any Lazy value is resolved.
			file.ThrowIfNull(nameof(file));

			// Argument order follows the FileViewModel constructor, not the field order: the
			// property mapper factory comes after the persister service factory. Any reordering of
			// that constructor's parameters must be mirrored here.
			return new FileViewModel(
				file,
				this.scope.Value,
				this.getMainWindow.Value,
				dialogContext,
				this.threadMarshaller.Value,
				this.fileService.Value,
				this.genericFileService.Value,
				this.desktopGenericFileService.Value,
				this.itemMapperBuilderFactory.Value,
				this.projectService.Value,
				this.user.Value,
				this.articleDialog.Value,
				this.legacyDialog.Value,
				this.errorPresenter.Value,
				this.filePersisterServiceFactory.Value,
				this.propertyMapperFactory.Value,
				this.responsibilityService.Value,
				this.columnBuilderFactory.Value,
				this.application,
				this.module.Value);
		}
	}
}
