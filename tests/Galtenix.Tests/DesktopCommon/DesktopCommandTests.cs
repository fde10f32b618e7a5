using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class DesktopCommandTests
{
    private sealed class Check : IStaticPermissionCheck
    {
        public bool Granted { get; set; }
        public bool IsFulfilled() => Granted;
    }

    private sealed class OpenCommand : DesktopCommand
    {
        private readonly Check check;

        public OpenCommand(Mediator scope, Check check) : base(scope)
        {
            this.check = check;
            RefreshCanExecuteWhenSelectionChange<string>();
        }

        public List<object> Executed { get; } = new();

        public override string Title => "Open";

        protected override bool CanExecuteCore(object parameter) => Scope.For<string>().Selection.Get().Any();

        protected override void ExecuteCore(object parameter) => Executed.Add(parameter);

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => new[] { check };
    }

    private sealed class SlowCommand : AsyncDesktopCommand
    {
        public SlowCommand(Mediator scope) : base(scope) { }

        public TaskCompletionSource Gate { get; } = new();

        public override string Title => "Slow";

        protected override async Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken) => await Gate.Task;

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
    }

    [Fact]
    public void A_command_runs_only_with_its_permissions_and_a_selection_and_hears_of_selection_changes()
    {
        var scope = new Mediator("test");
        var check = new Check { Granted = false };
        var command = new OpenCommand(scope, check);
        var raised = 0;
        command.CanExecuteChanged += (_, _) => raised++;

        scope.For<string>().Selection.Set("room 1");
        Assert.Equal(1, raised);
        Assert.False(command.CanExecute(null));
        command.Execute("p");
        Assert.Empty(command.Executed);

        check.Granted = true;
        Assert.True(command.CanExecute(null));
        command.Execute("p");
        Assert.Equal(new object[] { "p" }, command.Executed);

        scope.For<string>().Selection.Clear();
        Assert.False(command.CanExecute(null));
    }

    [Fact]
    public async Task An_async_command_cannot_run_again_while_it_runs()
    {
        var command = new SlowCommand(new Mediator("test"));

        var running = command.ExecuteAsync(null);
        Assert.False(command.CanExecute(null));

        command.Gate.SetResult();
        await running;
        Assert.True(command.CanExecute(null));
    }
}
