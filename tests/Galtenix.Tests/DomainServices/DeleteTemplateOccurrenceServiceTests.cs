using Domain;
using Domain.Services;
using Domain.Services.TemplateOccurrences;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainServices;

public sealed class DeleteTemplateOccurrenceServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private int templateId;

    public void Dispose()
    {
        executer.ExecuteNonQuery($"DELETE FROM standard_room WHERE id = {templateId}", null!);
        executer.Dispose();
    }

    [Fact]
    public void The_chosen_occurrences_of_a_template_are_deleted_together_and_none_chosen_deletes_nothing()
    {
        templateId = (int)executer.ExecuteScalar("INSERT INTO standard_room (name) VALUES ('Office') RETURNING id", null!);
        executer.ExecuteNonQuery($"INSERT INTO standard_room_occurrence (standard_room_id, quantity) VALUES ({templateId}, 1), ({templateId}, 2), ({templateId}, 3)", null!);
        var occurrences = new DbItemBuilder<TemplateOccurrence>(DbItemMapperManager.GetInstance<TemplateOccurrence>(), executer)
            .Filter(f => f.Where(o => o.RoomTemplateId).IsEqualTo(templateId)).Get();
        var service = new DeleteTemplateOccurrenceService(DbItemPersisterFactory.CreateLegacy(() => executer, DbItemMapperFactory.Instance));

        Assert.False(service.DeleteTemplateOccurrences(Array.Empty<TemplateOccurrence>()));
        Assert.True(service.DeleteTemplateOccurrences(occurrences.Where(o => o.Quantity < 3)));

        Assert.Equal(3m, Assert.Single(new DbItemBuilder<TemplateOccurrence>(DbItemMapperManager.GetInstance<TemplateOccurrence>(), executer)
            .Filter(f => f.Where(o => o.RoomTemplateId).IsEqualTo(templateId)).Get()).Quantity);
    }
}
