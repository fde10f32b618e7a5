using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Desktop.Common.Commands;
using Desktop.Common.Notification;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Domain;
using Galtenix.Client.Configuration;
using Galtenix.Client.Globalization;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Galtenix.Client.Warmup;
using Ninject;
using Ninject.Modules;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public class ClientContainerTests
{
    /// <summary>
    /// Configure.DiscoverAndConfigure loads these modules into the ContainerCreator's kernel at the
    /// client's start. The modules whose Load needs WPF (not present on Linux) are left out here.
    /// </summary>
    [Fact]
    public void The_client_container_loads_the_library_modules_without_a_second_binding_and_resolves_them()
    {
        var assembly = Assembly.Load(new AssemblyName(Assert.Single(DesktopClientConfiguration.NamesOfAssembliesToReflect)));
        Assert.Same(typeof(IoCModule).Assembly, assembly);

        using var kernel = new ContainerCreator().CreateContainer();
        var modules = LoadableTypes(assembly)
            .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract)
            .Select(t => (NinjectModule)Activator.CreateInstance(t))
            .ToList();
        var loaded = modules.Where(m => TryLoad(kernel, m)).ToList();
        Assert.Contains(loaded, m => m is FrontendInfrastructureModule);

        // Loaded together, a service bound by two modules would make every request for it fail.
        var services = loaded.SelectMany(m => m.Bindings)
            .Where(b => !b.IsConditional)
            .GroupBy(b => b.Service)
            .ToList();
        Assert.NotEmpty(services);
        Assert.All(services, g => Assert.Single(g));

        Assert.Same(Messenger.GlobalMessenger, kernel.Get<IMessenger>());
        Assert.IsType<CommandFactory>(kernel.Get<ICommandFactory>());
        Assert.NotNull(kernel.Get<IViewsHandler>());
        // One executer for both logins: it picks the SQL proxy or the direct connection per call.
        Assert.IsType<Desktop.Common.Connection.Infrastructure.SqlExecuter>(kernel.Get<Infrastructure.Data.ISqlExecuter>());
    }

    /// <summary>
    /// After the login the client sets the texts' language from the project's 'language'
    /// preference: LanguageInitializer reads it through IDatabaseLanguage, which the container
    /// builds over the current project's preferences.
    /// </summary>
    [Fact]
    public void After_the_login_the_language_initializer_takes_the_projects_language_preference()
    {
        using var kernel = new ContainerCreator().CreateContainer();
        foreach (var module in LoadableTypes(typeof(IoCModule).Assembly)
                     .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract)
                     .Select(t => (NinjectModule)Activator.CreateInstance(t)))
        {
            TryLoad(kernel, module);
        }

        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        using var transaction = executer.BeginTransaction();
        executer.ExecuteNonQuery("DELETE FROM preferences WHERE name = 'language'", new ParamDictionary());
        executer.ExecuteNonQuery("INSERT INTO preferences (name, value) VALUES ('language', 'nb-NO')", new ParamDictionary());
        var previousProject = ProjectBase.CurrentInstance;
        var previousCulture = CultureInfo.CurrentUICulture;
        var previousDefault = CultureInfo.DefaultThreadCurrentUICulture;
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);
        try
        {
            kernel.Get<LanguageInitializer>().Initialize();

            Assert.Equal("nb-NO", CultureInfo.CurrentUICulture.Name);
        }
        finally
        {
            ProjectBase.CurrentInstance = previousProject;
            Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(appData);
            CultureInfo.CurrentUICulture = previousCulture;
            CultureInfo.DefaultThreadCurrentUICulture = previousDefault;
        }
    }

    /// <summary>
    /// After the login the start path starts the legacy layer (ClientApplication runs
    /// LegacyManagerInitializer): the X# runtime settings, and the logged-in project's managers,
    /// which the VO windows reach it through.
    /// </summary>
    [Fact]
    public void After_the_login_the_project_gets_the_legacy_managers()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var previousProject = ProjectBase.CurrentInstance;
        var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
        var project = new Project("", "P-1", "Hospital", new AppData(executer, "127.0.0.1", "galtenix_test", user), () => executer);
        ProjectBase.CurrentInstance = project;
        try
        {
            new Galtenix.Client.LegacyManagerInitializer().InitializeManagers();

            // The X# settings the legacy code rests on (WpfAppController.InitLegacyRuntime).
            Assert.True(XSharp.RuntimeState.Exact);
            Assert.Equal(12, XSharp.RuntimeState.Digits);
            Assert.IsType<RoomManager>(project.RoomManager);
            Assert.IsType<ArticleManager>(project.ArticleManager);
            Assert.IsType<ExistingArticleManager>(project.ExistingArticleManager);
            Assert.IsType<ChangeListManager>(project.ChangeListManager);
        }
        finally
        {
            XSharp.Core.Functions.SetExact(false);
            XSharp.Core.Functions.SetDigit(10);
            XSharp.Core.Functions.SetInternational("CLIPPER");
            ProjectBase.CurrentInstance = previousProject;
            Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(project.AppData);
        }
    }

    /// <summary>
    /// ClientApplication.OnStartAsync takes each start-up step from the container (before and
    /// after the login); the steps whose construction needs WPF (the main window's listeners, the
    /// busy blocker, the login dialog, the add-in offer's task dialog) or the Windows registry (the
    /// updater) cannot be made on Linux.
    /// </summary>
    [Theory]
    [InlineData(typeof(Galtenix.Client.UnhandledExceptionEventHandler))]
    [InlineData(typeof(Desktop.Common.Uri.ActivationUriParser))]
    [InlineData(typeof(Desktop.Common.Warmups.IWarmUpService<ClientBeforeLoginWarmUp>))]
    [InlineData(typeof(LanguageInitializer))]
    [InlineData(typeof(Galtenix.Client.LegacyManagerInitializer))]
    [InlineData(typeof(AppData))]
    [InlineData(typeof(Desktop.Common.Warmups.IWarmUpService<ClientWarmUp>))]
    [InlineData(typeof(Galtenix.Client.GlobalEvents.AppControllerEventListener))]
    [InlineData(typeof(Galtenix.Client.MainViews.ModuleRegistration))]
    [InlineData(typeof(Galtenix.Client.RevitPluginService))]
    [InlineData(typeof(Galtenix.Client.ClientMainWindowFactory))]
    [InlineData(typeof(Galtenix.Client.Modules.ModuleInitializer))]
    [InlineData(typeof(Desktop.Common.IApplicationExitProcedure))]
    public void The_client_container_makes_each_start_up_step_for_the_logged_in_project(Type step)
    {
        using var kernel = new ContainerCreator().CreateContainer();
        foreach (var module in LoadableTypes(typeof(IoCModule).Assembly)
                     .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract)
                     .Select(t => (NinjectModule)Activator.CreateInstance(t)))
        {
            TryLoad(kernel, module);
        }

        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var previousProject = ProjectBase.CurrentInstance;
        var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
        var project = new Project("", "P-1", "Hospital", new AppData(executer, "127.0.0.1", "galtenix_test", user), () => executer);
        ProjectBase.CurrentInstance = project;
        try
        {
            Assert.IsAssignableFrom(step, kernel.Get(step));
        }
        finally
        {
            ProjectBase.CurrentInstance = previousProject;
            Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(project.AppData);
        }
    }

    /// <summary>
    /// The IFC desktop's attribute configuration settings, a command that no ribbon shows (no
    /// ribbon tab stands in the first commit), is made by the client's container after the login
    /// with its dialog's view model and all they take.
    /// </summary>
    [Fact]
    public void After_the_login_the_attribute_configuration_settings_command_and_its_dialog_are_made_by_the_container()
    {
        using var kernel = new ContainerCreator().CreateContainer();
        foreach (var module in LoadableTypes(typeof(IoCModule).Assembly)
                     .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract)
                     .Select(t => (NinjectModule)Activator.CreateInstance(t)))
        {
            TryLoad(kernel, module);
        }

        // The WPF framework's module, whose Load needs WPF, binds these two so.
        kernel.Rebind<Frontend.WPF.Dialogs.IDialogHelper>().To<Frontend.WPF.Dialogs.DialogHelper>();
        kernel.Rebind<Frontend.WPF.Services.IMessageBoxService>().To<Frontend.WPF.Services.MessageBoxService>();
        // The user's preferences live in the Windows registry, which Linux has not.
        kernel.Rebind<Frontend.Infrastructure.Preferences.IUserPreferenceService>().ToConstant(new Preferences());
        // The scope of the perspective the command is made in.
        kernel.Rebind<Mediator>().ToConstant(new Mediator("test"));
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var previousProject = ProjectBase.CurrentInstance;
        var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Write, SystemRights = PermissionLevel.Write };
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", user);
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);
        // The program's project reads these from its container (Container.Instance); the definition
        // managers reach the database the legacy way (QueryLegacy).
        ProjectBase.CurrentInstance.WindowCacheProvider = kernel.Get<Domain.DynGui.IWindowCacheProvider>();
        if (Container.NinjectInstance != null)
            Container.NinjectInstance.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
        try
        {
            Assert.True(kernel.Get<Desktop.Ifc.Commands.OpenAttributeConfiguration>().CanExecute(null));
            var settings = kernel.Get<Frontend.Integration.AttributeConfiguration.AttributeConfigurationSelectionViewModel>();
            // Each kind offers at least its built-in configuration.
            Assert.All(new[] { settings.ArticleAttributeConfigs, settings.OccurrenceAttributeConfigs, settings.RoomAttributeConfigs, settings.SystemAttributeConfigs },
                data => Assert.Contains(data.AvailableConfigurations, o => o.Configuration.Name == global::Languages.Language.GetLang("LANG_DEFAULT")));
        }
        finally
        {
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
            ProjectBase.CurrentInstance = previousProject;
            Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(appData);
        }
    }

    private sealed class Preferences : Frontend.Infrastructure.Preferences.IUserPreferenceService
    {
        private readonly Dictionary<string, object> values = new();
        public object GetPreference(string key, object defaultValue) => values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetUserPreferenceValue(string key, object value) => values[key] = value;
        public void SetUserProjectPreferenceValue(string key, object value) => values[key] = value;
    }

    /// <summary>The client's container as Configure.DiscoverAndConfigure fills it, less the modules whose Load needs WPF.</summary>
    internal static IKernel ClientKernel()
    {
        var kernel = new ContainerCreator().CreateContainer();
        foreach (var type in LoadableTypes(typeof(IoCModule).Assembly).Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract))
            TryLoad(kernel, (NinjectModule)Activator.CreateInstance(type));
        return kernel;
    }

    internal static Type[] LoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            return e.Types.Where(t => t != null).ToArray();
        }
    }

    internal static bool TryLoad(IKernel kernel, NinjectModule module)
    {
        try
        {
            kernel.Load(module);
            return true;
        }
        catch (FileNotFoundException e) when (e.FileName?.StartsWith("Presentation", StringComparison.Ordinal) == true)
        {
            return false;
        }
    }
}
