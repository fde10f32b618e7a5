using Desktop.Common;
using Desktop.Common.Notification;
using Desktop.Common.Property;
using Desktop.Common.Property.Providers;
using Frontend.Controls.WPF.Property;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class DisplayablePropertyTypeViewModelTests
{
    private sealed class Perspective : PerspectiveFake
    {
        public override IViewsHandler Views { get; } = new ViewsHandler(null);
    }

    private sealed class Note : DbParametricItem, IDisplayablePropertiesProvider
    {
        public static readonly CustomGetSetAttributeDefinition<Note> TextDefinition =
            new($"Text", $"General", "text") { GetValueFunc = n => n.Text, SetValueAction = (n, v) => n.Text = (string?)v };

        public string? Text { get; set; }
        public bool Refuse { get; init; }
        public int Saves { get; private set; }
        public IList<IPropertyAction> PropertyActions => new List<IPropertyAction>();

        public void Load(DbParametricItem item) { }

        public IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection()
        {
            var group = new DisplayablePropertiesGroup("General");
            group.AddRow(TextDefinition);
            var groups = new DisplayablePropertiesGroupCollection();
            groups.AddGroup(group);
            return groups;
        }

        public bool Save()
        {
            Saves++;
            return !Refuse;
        }

        public bool SaveMultiple(IEnumerable<IDisplayablePropertiesProvider> providers) => providers.Cast<Note>().All(n => n.Save());
    }

    private static DisplayablePropertyTypeViewModel<Note> PaneFor(Mediator scope)
    {
        var selection = new MediatorSelectionProvider<Note>(scope);
        selection.Initialize();
        return new DisplayablePropertyTypeViewModel<Note>(scope, new Perspective(), selection, new AttributeDecimalDigitsProvider());
    }

    [Fact]
    public void The_pane_follows_the_selection_and_saves_an_edited_row_through_the_scopes_edit()
    {
        var scope = new Mediator("notes");
        var first = new Note { Text = "old", IsNew = false };
        scope.For<Note>().Selection.Set(first);
        var edited = new List<Note>();
        Action<List<Note>> onEdited = edited.AddRange;
        scope.For<Note>().Edit.After += onEdited;

        var pane = PaneFor(scope);
        Assert.Equal("old", pane.PropertyVM.Properties.Single().Value);

        var second = new Note { Text = "other", IsNew = false };
        scope.For<Note>().Selection.Set(second);
        var row = pane.PropertyVM.Properties.Single();
        Assert.Equal("other", row.Value);

        row.Value = "new";
        Assert.True(pane.PropertyVM.Save());
        Assert.Equal("new", second.Text);
        Assert.Equal(new[] { second }, edited);
        Assert.False(pane.PropertyVM.HasChanges);
        GC.KeepAlive(onEdited);
    }

    [Fact]
    public void A_refused_save_keeps_the_edited_row_and_raises_no_edit()
    {
        var scope = new Mediator("notes");
        scope.For<Note>().Selection.Set(new Note { Text = "old", IsNew = false, Refuse = true });
        var edited = new List<Note>();
        Action<List<Note>> onEdited = edited.AddRange;
        scope.For<Note>().Edit.After += onEdited;
        var pane = PaneFor(scope);

        pane.PropertyVM.Properties.Single().Value = "new";

        Assert.False(pane.PropertyVM.Save());
        Assert.True(pane.PropertyVM.HasChanges);
        Assert.Empty(edited);
        GC.KeepAlive(onEdited);
    }

    [Fact]
    public void The_fallback_provider_makes_the_pane_of_a_type_that_describes_its_own_properties()
    {
        var scope = new Mediator("notes");
        var provider = new ImplementsIDisplayablePropertiesProvider(scope, new Perspective(), new AttributeDecimalDigitsProvider());
        Assert.True(provider.CanProvideFor(typeof(Note)));
        Assert.False(provider.CanProvideFor(typeof(string)));

        var pane = Assert.IsType<DisplayablePropertyTypeViewModel<Note>>(provider.CreateViewModelForType(typeof(Note), null!));
        scope.For<Note>().Selection.Set(new Note { Text = "shown", IsNew = false });

        Assert.Equal("shown", pane.PropertyVM.Properties.Single().Value);
    }
}
