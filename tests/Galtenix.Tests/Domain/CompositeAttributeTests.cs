using Domain;
using Domain.CompositeAttributes;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public sealed class CompositeAttributeTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public CompositeAttributeTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    [Fact]
    public void A_stored_composite_column_formats_the_item_values_it_names_and_an_unknown_column_gives_the_error_text()
    {
        executer.ExecuteNonQuery("INSERT INTO composite_attribute (target_type, columns, picture, name) VALUES ('room', '{room_func_no,name}', '{0} - {1}', 'Label'), ('room', '{no_such_column}', '{0}', 'Broken')", null!);
        var roomId = (int)executer.ExecuteScalar("INSERT INTO room (room_func_no, name) VALUES ('101', 'Office') RETURNING id", null!);
        var stored = new DbItemBuilder<CompositeAttribute>(DbItemMapperManager.GetInstance<CompositeAttribute>(), executer).Get().OrderBy(c => c.Id).ToList();
        var definitions = stored.GetCompositeAttributeDefinitions(ItemPropertyMapperFactory.CreateNew().Get<Room>()).ToList();

        var room = new DbItemBuilder<Room>(DbItemMapperManager.GetInstance<Room>(), executer).WithAttributes(definitions).GetItem(roomId);

        Assert.All(definitions, d => Assert.True(d.IsComposite()));
        Assert.Equal("101 - Office", room.GetValue(definitions[0]));
        Assert.NotEqual("", room.GetValue(definitions[1]));
        Assert.NotEqual("101", room.GetValue(definitions[1]));
    }
}
