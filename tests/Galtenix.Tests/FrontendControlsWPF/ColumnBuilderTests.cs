using System.Collections.Generic;
using System.Linq;
using Domain;
using Frontend.Controls.WPF.GridListView;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM.Property.Mapper;
using Ninject;
using Xunit;

namespace Galtenix.Tests.FrontendControlsWPF;

public class ColumnBuilderTests
{
    internal sealed class TestPreferences : IUserPreferenceService
    {
        public Dictionary<string, object> Values { get; } = new();
        public object GetPreference(string key, object defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public void SetUserPreferenceValue(string key, object value) => Values[key] = value;
        public void SetUserProjectPreferenceValue(string key, object value) => Values[key] = value;
    }

    private static IColumnManager RoomColumns(TestPreferences preferences)
    {
        // The room list of the link-room window, as its view model sets it up.
        var builder = new ColumnBuilderFactory(ItemPropertyMapperFactory.CreateNew(), preferences).Create<Room>();
        builder.SetDefaultColumn(x => x.RoomFunctionNumber, 80);
        builder.SetDefaultColumn(x => x.Name, 120);
        builder.SetDefaultColumn(x => x.Description, 80);
        return builder.CreateColumnManager("LinkRoomWindow.Room");
    }

    private static List<string> Shown(IColumnManager manager) =>
        manager.ColumnCollection.Where(c => c.IsIncluded).OrderBy(c => c.CurrentPosition).Select(c => c.StringId).ToList();

    [Fact]
    public void A_list_shows_its_default_columns_offers_the_others_and_keeps_the_layout_the_user_saved()
    {
        var preferences = new TestPreferences();
        var mapper = ItemPropertyMapperFactory.CreateNew().Get<Room>();
        var number = mapper.GetProperty(x => x.RoomFunctionNumber).StringId;
        var name = mapper.GetProperty(x => x.Name).StringId;
        var description = mapper.GetProperty(x => x.Description).StringId;

        var columns = RoomColumns(preferences);
        Assert.Equal(new[] { number, name, description }, Shown(columns));
        Assert.Equal(80, columns.ColumnCollection.First(c => c.StringId == number).Width);
        Assert.Contains(columns.ColumnCollection, c => !c.IsIncluded);

        // The user hides the description, widens the name and moves it first.
        var nameColumn = columns.ColumnCollection.First(c => c.StringId == name);
        nameColumn.Width = 200;
        nameColumn.CurrentPosition = 0;
        columns.ColumnCollection.First(c => c.StringId == description).IsIncluded = false;
        columns.Save();

        var reopened = RoomColumns(preferences);
        Assert.Equal(new[] { name, number }, Shown(reopened));
        Assert.Equal(200, reopened.ColumnCollection.First(c => c.StringId == name).Width);
    }

    [Fact]
    public void The_query_reads_the_attributes_of_the_shown_columns_only()
    {
        var columns = RoomColumns(new TestPreferences());
        var builder = new ColumnBuilderFactory(ItemPropertyMapperFactory.CreateNew(), new TestPreferences()).Create<Room>();

        var attributes = builder.GetAttributesForColumnDefinitions(columns.ColumnCollection).Select(a => a.StringId).ToList();

        var shown = columns.ColumnCollection.Where(c => c.IsIncluded).Select(c => c.StringId);
        Assert.Equal(shown.OrderBy(s => s), attributes.OrderBy(s => s));
    }
}

public class ParametricItemListBindingTests
{
    /// <summary>
    /// The list panes take their column builder and row view-model factory from the container.
    /// </summary>
    [Fact]
    public void The_container_gives_a_list_its_column_builder_and_row_view_models()
    {
        using var kernel = new Galtenix.Client.Configuration.ContainerCreator().CreateContainer();
        kernel.Load(new Frontend.Controls.WPF.FrontendControlsWpfModule());
        kernel.Bind<IItemPropertyMapperFactory>().ToConstant(ItemPropertyMapperFactory.CreateNew());
        kernel.Bind<IUserPreferenceService>().ToConstant(new ColumnBuilderTests.TestPreferences());

        Assert.IsType<ColumnBuilder<Room>>(kernel.Get<IColumnBuilder<Room>>());
        var room = new Room();
        var rowFactory = kernel.Get<IParametricItemViewModelFactory<Room, ParametricItemListItemViewModel<Room>>>();
        Assert.Same(room, rowFactory.Create(room).Item);
    }
}
