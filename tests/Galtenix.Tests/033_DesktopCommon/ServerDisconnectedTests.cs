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

    [Fact]
    public void A_lost_connection_exits_the_application_unless_the_dialog_reconnects_and_reports_during_the_exit_are_ignored()
    {
        var dialog = new Dialog { Answer = true };
        var exit = new Exit();
        var handler = new ServerDisconnectedHandler(dialog, exit);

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
