using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Frontend.WPF.ViewModel;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class ViewsHandlerTests
{
    private class Pane : IPaneViewModel
    {
        public int Focused { get; private set; }
        public IView View => null!;
        public Title Title { get; } = new Title();
        public string SerializationTag => GetType().Name;
        public bool CanClosePane => true;
        public PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Right;
        public Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default) => Task.FromResult(true);
        public bool CanFocus() => true;
        public Task OnFocusedAsync(CancellationToken cancellationToken = default) { Focused++; return Task.CompletedTask; }
    }

    private sealed class ViewerPane : Pane { }

    private sealed class Perspective : PerspectiveFake
    {
        public override IViewsHandler Views { get; } = new ViewsHandler(type => (IPaneViewModel) Activator.CreateInstance(type)!);
    }

    private sealed class ZoomCommand : ViewCommandBase
    {
        public ZoomCommand(Mediator scope, IPerspectiveModule module) : base(scope, module) => RefreshCanExecuteWhenViewsChange();
        public override string Title => "Zoom";
        protected override bool CanExecuteCore(object parameter) => CurrentModule.Views.IsVisible<ViewerPane>();
        protected override void ExecuteCore(object parameter) { }
        protected override IEnumerable<Desktop.Common.Commands.IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
    }

    [Fact]
    public void A_view_command_follows_its_pane_being_shown_and_hidden()
    {
        var perspective = new Perspective();
        var command = new ZoomCommand(new Mediator("test"), perspective);
        var raised = 0;
        command.CanExecuteChanged += (_, _) => raised++;
        Assert.False(command.CanExecute(null));

        perspective.Views.Show(typeof(ViewerPane));
        perspective.Views.Show(typeof(ViewerPane));
        var pane = perspective.Views.GetIfShown<ViewerPane>();
        Assert.NotNull(pane);
        Assert.Equal(2, pane!.Focused);
        Assert.Equal(1, raised);
        Assert.True(command.CanExecute(null));

        perspective.Views.Hide(typeof(ViewerPane));
        Assert.Equal(2, raised);
        Assert.Null(perspective.Views.GetIfShown(typeof(ViewerPane)));
        Assert.False(command.CanExecute(null));

        perspective.Views.RemoveHandlersFor(command);
        perspective.Views.Show(typeof(ViewerPane));
        Assert.Equal(2, raised);
    }
}
