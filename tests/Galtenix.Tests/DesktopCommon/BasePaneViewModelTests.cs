using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class BasePaneViewModelTests
{
    private sealed class Perspective : PerspectiveFake
    {
        public Perspective(Mediator scope) =>
            Views = new ViewsHandler(type => type == typeof(ArticlesPane) ? new ArticlesPane(scope, this) : new OtherPane(scope, this));

        public override IViewsHandler Views { get; }
    }

    private sealed class Article { public override string ToString() => "Chair"; }

    private class ArticlesPane : BasePaneViewModel<IView>
    {
        public ArticlesPane(Mediator scope, IPerspectiveModule module) : base(null!, scope, module) { }
        public List<string> Calls { get; } = new();
        public ITitleBuilder TitleBuilder => TitleController;
        protected override string PaneName => "Articles";
        protected override ITitleBuilder CreateTitleController() => new PaneNameSelectionTitleBuilder(PaneName, SupportsMultiSelection.Yes, new TitleGenerationRules());
        protected override void Focused() => Scope.Focus.Set(GetType(), typeof(Article));
        protected override void OnSubscribeToEvents() => Calls.Add("subscribe");
        protected override void OnUnsubscribeFromEvents() => Calls.Add("unsubscribe");
        protected override void OnInitialDataLoad() => Calls.Add("load");
        protected override void OnShown() => Calls.Add("shown");
    }

    private sealed class OtherPane : ArticlesPane
    {
        public OtherPane(Mediator scope, IPerspectiveModule module) : base(scope, module) { }
    }

    [Fact]
    public void A_pane_subscribes_and_loads_when_its_perspective_shows_it_takes_the_focus_and_unsubscribes_when_hidden()
    {
        var scope = new Mediator("articles");
        var perspective = new Perspective(scope);

        perspective.Views.Show(typeof(ArticlesPane));
        var pane = perspective.Views.GetIfShown<ArticlesPane>()!;
        Assert.Equal(new[] { "subscribe", "load", "shown" }, pane.Calls);
        Assert.True(pane.IsPaneVisible);
        Assert.Equal(typeof(ArticlesPane), scope.Focus.GetFocusedPaneViewModelType());
        Assert.Equal(typeof(Article), scope.Focus.GetFocusedEntityType());

        perspective.Views.Show(typeof(OtherPane));
        perspective.Views.Hide(typeof(OtherPane));
        Assert.Equal(3, pane.Calls.Count);

        pane.TitleBuilder.UpdateSelectionTitleBasedOn(new[] { new Article(), new Article() });
        Assert.Equal("Articles - Chair, Chair", pane.Title.Value);

        perspective.Views.Hide(typeof(ArticlesPane));
        Assert.Equal("unsubscribe", pane.Calls.Last());
        Assert.False(pane.IsPaneVisible);
    }
}
