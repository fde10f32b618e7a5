using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Notification.Contexts;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class MediatorTests
{
    private sealed class Item
    {
        public Item(string name, bool saves = true) { Name = name; Saves = saves; }
        public string Name { get; }
        public bool Saves { get; }
    }

    private sealed class Listener
    {
        public List<string> Seen { get; } = new();
        public void OnList(IList<Item> items) => Seen.Add("list:" + string.Join(",", items.Select(i => i.Name)));
        public void OnEnumerable(IEnumerable<Item> items) => Seen.Add("enum:" + string.Join(",", items.Select(i => i.Name)));
    }

    private sealed class PaneA { }
    private sealed class PaneB { }

    [Fact]
    public async Task Selection_reaches_every_listener_but_the_one_that_set_it()
    {
        var mediator = new Mediator("test");
        var pane = new Listener();
        var other = new Listener();
        mediator.For<Item>().Selection.Changed.After += pane.OnList;
        mediator.For<Item>().Selection.Changed.After += other.OnEnumerable;

        var a = new Item("a");
        await mediator.For<Item>().Selection.SetAsync(new[] { a }, pane, CancellationToken.None);

        Assert.Empty(pane.Seen);
        Assert.Equal(new[] { "enum:a" }, other.Seen);
        Assert.Same(a, Assert.Single(mediator.For<Item>().Selection.Get()));
        Assert.Same(a, Assert.Single(mediator.For(typeof(Item)).Selection.Get()));
        Assert.Empty(mediator.For(typeof(string)).Selection.Get());
        mediator.For<string>().Selection.Set("x");
        Assert.Equal("x", Assert.Single(mediator.For(typeof(string)).Selection.Get()));

        mediator.RemoveAllHandlersFor(other);
        mediator.For<Item>().Selection.Clear();
        Assert.Equal(new[] { "list:" }, pane.Seen);
        Assert.Single(other.Seen);
    }

    [Fact]
    public void Edit_stops_at_the_first_failed_save_and_announces_the_saved_items_here_and_globally()
    {
        var global = new GlobalMediator();
        var mediator = new Mediator("test", NullViewModelTypeMapper.Instance, global);
        var local = new Listener();
        var everywhere = new Listener();
        mediator.For<Item>().Edit.After += local.OnList;
        global.For<Item>().Edited += everywhere.OnList;

        var saved = new List<string>();
        var result = mediator.For<Item>().Edit.Execute(
            new[] { new Item("a"), new Item("b", saves: false), new Item("c") },
            item => { saved.Add(item.Name); return item.Saves; });

        Assert.False(result);
        Assert.Equal(new[] { "a", "b" }, saved);
        Assert.Equal(new[] { "list:a" }, local.Seen);
        Assert.Equal(new[] { "list:a" }, everywhere.Seen);
    }

    [Fact]
    public async Task An_operation_announces_its_items_only_when_completed()
    {
        var mediator = new Mediator("test");
        var listener = new Listener();
        mediator.For<Item>().Add.After += listener.OnList;

        using (await mediator.For<Item>().Add.BeginAsync(new Item("failed")))
        {
        }
        using (var add = await mediator.For<Item>().Add.BeginAsync(new Item("x")))
        {
            await add.CompleteAsync(new Item("x"));
        }

        Assert.Equal(new[] { "list:x" }, listener.Seen);
    }

    [Fact]
    public void Focus_without_a_pane_goes_to_the_pane_last_focused_for_that_type()
    {
        var mediator = new Mediator("test");
        var changes = new List<FocusChangedEventArgs>();
        Action<FocusChangedEventArgs> onChanged = changes.Add;
        mediator.Focus.Changed += onChanged;

        mediator.Focus.Set<PaneA, Item>();
        mediator.Focus.Set<PaneB, string>();
        mediator.Focus.Set(null, typeof(Item));

        Assert.Equal(typeof(PaneA), mediator.Focus.GetFocusedPaneViewModelType());
        Assert.Equal(typeof(Item), mediator.Focus.FocusedEntityType);
        Assert.Equal(typeof(PaneA), Mediator.GetPaneViewModelType(typeof(Item)));
        Assert.Equal(typeof(string), mediator.Focus.FindFocusedEntityType((pane, entity) => pane == typeof(PaneB)));
        Assert.Equal(3, changes.Count);

        mediator.Focus.Set<PaneA, Item>();
        Assert.Equal(3, changes.Count);
    }
}
