/*
 * Registers Ninject bindings whose factories read the global ProjectBase.CurrentInstance each time
 * a service is resolved, rather than once at registration. The project, both preference services
 * and the four field-data managers therefore follow whichever project is current when they are
 * requested. Only ISqlContextAccessor is bound as a singleton. The field-data managers cast the
 * current project to Project, so resolving them needs a ProjectBase that is a Project.
 */
using System;
using Domain;
using Desktop.Common.Connection.Infrastructure;
using Domain.Services;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.WPF.ClientConfiguration;
using Infrastructure.Data;
using Infrastructure.Preferences;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.SQL;
using Torvoza.Galtenix.WPF;

namespace Torvoza.Galtenix.Configuration
{
	/// <inheritdoc />
	public class SharedCsLibraryModule : IoCModule
	{
		/// <inheritdoc />
		public override void Load()
		{

			// No scope is given, so every resolution reads the cache from the project that is
			// current at that moment.
			Bind<IUserClassificationEntriesCache>().ToMethod(GetClassificationEntriesCache);
			Bind<ISqlContextAccessor>()
				.ToMethod(_ => LegacySqlContextAccessor.Instance)
				.InSingletonScope();
			// IProject and ProjectBase both resolve to the current instance, not to separate
			// objects.
			Bind<IProject>().ToMethod(GetProjectBase);
			Bind<ProjectBase>().ToMethod(GetProjectBase);
			// Both preference interfaces come from the current project's AppData.
			Bind<IUserPreferenceService>().ToMethod(_ => GetUserPreferenceService());
			Bind<IDbPreferenceService>().ToMethod(_ => GetDbPreferenceService());
			// The article dialog's specification fields, over the current project (as the legacy
			// ArticleManagerOpenArticle makes them).
			Bind<Domain.Services.DynGUI.IArticleFieldDataManager>().ToMethod(context => new ArticleFieldDataManager((Project)GetProjectBase(context)));
			// The specification pane's product and existing-equipment fields, likewise.
			Bind<Domain.Services.DynGUI.IProductFieldDataManager>().ToMethod(context => new ProductFieldDataManager((Project)GetProjectBase(context)));
			Bind<Domain.Services.DynGUI.IExistingEquipmentFieldDataManager>().ToMethod(context => new ExistingArticleFieldDataManager((Project)GetProjectBase(context)));
			// The room dialog's data sheet (general information tab), likewise.
			Bind<Domain.Services.DynGUI.IRoomRdsFieldDataManager>().ToMethod(context => new RFPFieldDataManager((Project)GetProjectBase(context)));
			// The user interfaces are bound once, in SecurityNinjectModule; IAppSettings and IItemCache
			// once, in CsLibraryNinjectModule.
		}

		private static IUserClassificationEntriesCache GetClassificationEntriesCache(Ninject.Activation.IContext ct) => ProjectBase.CurrentInstance.ClassificationEntriesCache;
		/// <summary>
		/// Throws instead of returning null, so a resolution with no open project fails where it is
		/// requested.
		/// </summary>
		private static ProjectBase GetProjectBase(Ninject.Activation.IContext context)
		{
			var projectBase = ProjectBase.CurrentInstance;
			if (projectBase == null)
				throw new InvalidOperationException("No current project set");
			return projectBase;
		}

		private static IUserPreferenceService GetUserPreferenceService()
		{
			return ProjectBase.CurrentInstance.AppData;
		}

		private static IDbPreferenceService GetDbPreferenceService()
		{
			return ProjectBase.CurrentInstance.AppData;
		}

	}
}
