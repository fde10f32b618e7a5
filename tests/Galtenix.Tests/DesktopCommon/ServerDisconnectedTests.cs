using Desktop.Common;
using Desktop.Common.Connection;
using Frontend.Infrastructure.Commands;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class ServerDisconnectedTests
{
    private sealed class Dialog : IServerDisconnectedDialogService
    {
        public bool Answer { get; set; }
        public int Shown { get; private set; }
        public Action? WhileShown { get; set; }

        public bool ShowMessageUntilReconnected(Func<bool> reconnectMethod)
        {
            Shown++;
            WhileShown?.Invoke();
            return Answer && reconnectMethod();
        }

        public bool ShowMessageUntilReconnected(Func<CancellationToken, Task<bool>> reconnectMethod) =>
            ShowMessageUntilReconnected(() => reconnectMethod(CancellationToken.None).Result);
    }

    private sealed class Exit : IApplicationExitProcedure
    {
        public List<string> Messages { get; } = new();
        public Action? During { get; set; }
        public void ExitApplication(string message) { Messages.Add(message); During?.Invoke(); }
        public void ExitApplication(string message, Exception? exception) => ExitApplication(message);
    }

    // SqlQuery.TryReconnect takes the handler from the client's container, which binds 033's
    // dialog service (its WPF dialog does not show on Linux: the test answers in its place).
    [Fact]
    public void A_lost_connection_exits_the_application_unless_the_dialog_reconnects_and_reports_during_the_exit_are_ignored()
    {
        using var kernel = Galtenix.Tests.GaltenixClient.ClientContainerTests.ClientKernel();
        var dialog = new Dialog { Answer = true };
        var exit = new Exit();
        kernel.Rebind<IServerDisconnectedDialogService>().ToConstant(dialog);
        kernel.Rebind<IApplicationExitProcedure>().ToConstant(exit);
        var handler = Ninject.ResolutionExtensions.Get<Frontend.Infrastructure.Connection.IServerDisconnectedHandler>(kernel);

        handler.Reconnect(() => true);
        Assert.Empty(exit.Messages);

        dialog.Answer = false;
        exit.During = () => handler.Reconnect(() => true);
        handler.Reconnect(() => true);

        Assert.Single(exit.Messages);
        Assert.Equal(2, dialog.Shown);
    }

    [Fact]
    public async Task The_dialog_shows_a_failed_attempt_and_ends_reconnected_after_a_good_one()
    {
        var results = new Queue<bool>(new[] { false, true });
        var viewModel = new ServerDisconnectedViewModel { ReconnectMethod = _ => Task.FromResult(results.Dequeue()) };
        var command = (AsyncDelegateCommand) viewModel.ReconnectCommand;

        await command.ExecuteAsync(null, CancellationToken.None);
        Assert.True(viewModel.HasReconnectFailed);
        Assert.False(viewModel.IsReconnected);

        await command.ExecuteAsync(null, CancellationToken.None);
        Assert.False(viewModel.HasReconnectFailed);
        Assert.True(viewModel.IsReconnected);
        Assert.False(viewModel.IsReconnecting);
    }
}

public class DesktopCommonModuleTests
{
    private sealed class NoDialog : IServerDisconnectedDialogService
    {
        public bool ShowMessageUntilReconnected(Func<bool> reconnectMethod) => reconnectMethod();
        public bool ShowMessageUntilReconnected(Func<CancellationToken, Task<bool>> reconnectMethod) => reconnectMethod(CancellationToken.None).Result;
    }

    private sealed class NoExit : IApplicationExitProcedure
    {
        public void ExitApplication(string message) { }
        public void ExitApplication(string message, Exception? exception) { }
    }

    public sealed class LogPane : Desktop.Common.Panes.IPaneViewModel
    {
        public LogPane(Frontend.Infrastructure.Connection.IServerDisconnectedHandler handler) => Handler = handler;
        public Frontend.Infrastructure.Connection.IServerDisconnectedHandler Handler { get; }
        public Frontend.WPF.View.IView View => null!;
        public Desktop.Common.PaneTitles.Title Title { get; } = new();
        public string SerializationTag => "log";
        public bool CanClosePane => true;
        public Desktop.Common.Panes.PaneDockPosition DefaultPaneDockPosition => Desktop.Common.Panes.PaneDockPosition.Right;
        public Task<bool> TryCloseAsync(Frontend.WPF.ViewModel.CanAbort canAbort, CancellationToken cancellationToken = default) => Task.FromResult(true);
        public bool CanFocus() => true;
        public Task OnFocusedAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
    }

    public sealed class OpenLogCommand : Desktop.Common.Commands.DesktopCommand
    {
        public OpenLogCommand(Frontend.Infrastructure.Notification.Mediator scope) : base(scope) { }
        public override string Title => "Log";
        protected override void ExecuteCore(object parameter) { }
        protected override IEnumerable<Desktop.Common.Commands.IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
    }

    [Fact]
    public void The_module_gives_one_disconnect_handler_and_lets_the_container_make_panes_and_commands()
    {
        using var kernel = new Ninject.StandardKernel(new DesktopCommonModule());

        kernel.Rebind<IServerDisconnectedDialogService>().To<NoDialog>();
        kernel.Bind<IApplicationExitProcedure>().To<NoExit>();

        var handler = Ninject.ResolutionExtensions.Get<Frontend.Infrastructure.Connection.IServerDisconnectedHandler>(kernel);
        Assert.Same(handler, Ninject.ResolutionExtensions.Get<Frontend.Infrastructure.Connection.IServerDisconnectedHandler>(kernel));

        var views = Ninject.ResolutionExtensions.Get<Desktop.Common.Notification.IViewsHandler>(kernel);
        Assert.NotSame(views, Ninject.ResolutionExtensions.Get<Desktop.Common.Notification.IViewsHandler>(kernel));
        views.Show(typeof(LogPane));
        Assert.Same(handler, views.GetIfShown<LogPane>()!.Handler);

        kernel.Bind<Frontend.Infrastructure.Notification.Mediator>().ToConstant(new Frontend.Infrastructure.Notification.Mediator("perspective"));
        var command = Ninject.ResolutionExtensions.Get<Desktop.Common.Commands.ICommandFactory>(kernel).Create<OpenLogCommand>();
        Assert.Equal("perspective", command.Scope.Name);
    }
}
