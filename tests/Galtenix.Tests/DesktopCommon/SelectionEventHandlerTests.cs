using Desktop.Common;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class SelectionEventHandlerTests
{
    private sealed class Article { }
    private sealed class Product { }
    private sealed class ListPane { }

    private sealed class SpecificationPane
    {
        public SpecificationPane(Mediator scope)
        {
            Handler = new SelectionEventHandler(scope, GetType(), new List<Type>());
            Handler.Add<Article>(OnArticles);
            Handler.Add<Product>(OnProducts);
            Handler.FocusChangedWithNoSelectionChange += t => Focused.Add(t);
        }

        public SelectionEventHandler Handler { get; }
        public List<string> Calls { get; } = new();
        public List<Type> Focused { get; } = new();

        private void OnArticles(IList<Article> articles) => Calls.Add("articles:" + articles.Count);
        private void OnProducts(IList<Product> products) => Calls.Add("products:" + products.Count);
    }

    [Fact]
    public void A_pane_follows_the_selections_others_make_and_the_focus_moving_to_its_types()
    {
        var scope = new Mediator("test");
        var pane = new SpecificationPane(scope);

        scope.For<Article>().Selection.Set(new[] { new Article(), new Article() });
        scope.For<Article>().Selection.SetFor(typeof(SpecificationPane), new[] { new Article() });
        scope.For<Product>().Selection.Set(new Product());
        scope.Focus.Set(typeof(ListPane), typeof(Article));
        scope.Focus.Set(typeof(SpecificationPane), typeof(Product));
        scope.Focus.Set(typeof(ListPane), typeof(string));

        Assert.Equal(new[] { "articles:2", "products:1" }, pane.Calls);
        Assert.Equal(new[] { typeof(Article) }, pane.Focused);
    }

    [Fact]
    public void After_its_handlers_for_a_type_are_removed_the_pane_no_longer_hears_of_that_type()
    {
        var scope = new Mediator("test");
        var pane = new SpecificationPane(scope);

        pane.Handler.RemoveAllHandlersFor<Article>();
        scope.For<Article>().Selection.Set(new Article());
        scope.For<Product>().Selection.Set(new Product());
        scope.Focus.Set(typeof(ListPane), typeof(Article));

        Assert.Equal(new[] { "products:1" }, pane.Calls);
        Assert.Empty(pane.Focused);
    }
}
