using Desktop.Common;
using Desktop.Common.Notification;
using Desktop.Common.Reports;
using Desktop.Reports.ReportViewModels;
using Domain;
using Frontend.WPF.Dialogs;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Galtenix.Client.Configuration;
using Galtenix.Tests.DesktopCommon;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Ninject;
using Ninject.Modules;
using Torvoza.Galtenix.Classes;
using Xunit;

namespace Galtenix.Tests.DesktopReports;

/// <summary>
/// The report jobs as the client's container (every IoC module App.cs loads) makes them for the
/// logged-in project.
/// </summary>
[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public sealed class ReportsInClientContainerTests : IDisposable
{
    private readonly IKernel kernel = new ContainerCreator().CreateContainer();
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly ProjectBase previousProject = ProjectBase.CurrentInstance;
    private readonly Project project;

    public ReportsInClientContainerTests()
    {
        foreach (var module in ClientContainerTests.LoadableTypes(typeof(IoCModule).Assembly)
                     .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract)
                     .Select(t => (NinjectModule)Activator.CreateInstance(t)))
        {
            ClientContainerTests.TryLoad(kernel, module);
        }
        executer.BeginTransaction();
        var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Read };
        project = new Project("", "P-1", "Hospital", new AppData(executer, "127.0.0.1", "galtenix_test", user), () => executer);
        ProjectBase.CurrentInstance = project;
    }

    public void Dispose()
    {
        ProjectBase.CurrentInstance = previousProject;
        Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(project.AppData);
        kernel.Dispose();
        executer.Dispose();
    }

    /// <summary>
    /// Picking a report (the option window, the report lists), the report generator (with
    /// the running-report manager and the token) and the add-report command are made by the client's
    /// container in a main view's scope (the systems' report menu: 042's tests; the generator's run:
    /// 033's ReportGeneratorTests).
    /// </summary>
    [Theory]
    [InlineData(typeof(IShowReportOptionWindow))]
    [InlineData(typeof(IReportRepository))]
    [InlineData(typeof(IReportGenerator))]
    [InlineData(typeof(Desktop.Reports.Toolbar.ToolbarCommands.AddRdlReportCommand))]
    public void The_client_container_makes_the_report_entries(Type entry)
    {
        kernel.Rebind<Mediator>().ToConstant(new Mediator("reports"));
        // Bound so by the WPF framework's module, whose Load needs WPF; the progress window and the
        // sign-in's token holder (its expiry dialogs) are WPF's.
        kernel.Rebind<IOpenFileDialogService>().To<OpenFileDialogService>();
        kernel.Rebind<Frontend.WPF.Services.IMessageBoxService>().To<Frontend.WPF.Services.MessageBoxService>();
        kernel.Rebind<IBackgroundProgressDialogService>().To<ReportGeneratorTests.NoWindow>();
        kernel.Rebind<Frontend.Infrastructure.Identity.ITokenHandler>().To<ReportGeneratorTests.Token>();

        Assert.IsAssignableFrom(entry, kernel.Get(entry));
    }
}
