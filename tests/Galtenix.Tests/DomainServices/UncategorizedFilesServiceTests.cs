using Domain;
using Domain.Services.Files;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM.Attribute;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DomainServices;

/// <summary>Files filed under no classification, found for the kinds of item the user may read, through the service the domain services module binds.</summary>
public sealed class UncategorizedFilesServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public UncategorizedFilesServiceTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    private IUncategorizedFilesService ServiceFor(User user) => DomainServicesKernel.Create(executer, user: user).Get<IUncategorizedFilesService>();

    [Fact]
    public void Files_without_classification_are_found_for_the_kinds_the_user_may_read_and_classified_ones_are_not()
    {
        var classificationId = (int)executer.ExecuteScalar("INSERT INTO file_classification (name) VALUES ('Drawings') RETURNING id", null!);
        var loose = (int)executer.ExecuteScalar("INSERT INTO article_file (document_name) VALUES ('loose.pdf') RETURNING fileid", null!);
        var filed = (int)executer.ExecuteScalar("INSERT INTO article_file (document_name) VALUES ('filed.pdf') RETURNING fileid", null!);
        executer.ExecuteNonQuery($"INSERT INTO article_file_classification_map (fileid, classification_id) VALUES ({filed}, {classificationId})", null!);
        var roomFile = (int)executer.ExecuteScalar("INSERT INTO room_file (document_name) VALUES ('plan.dwg') RETURNING fileid", null!);
        var equipmentReader = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Read };

        var found = ServiceFor(equipmentReader).GetAllUnCategorizedFiles(Array.Empty<AttributeDefinition>()).ToList();

        Assert.Contains(found, f => f is ArticleFile && f.Id == loose);
        Assert.DoesNotContain(found, f => f.Id == filed && f is ArticleFile);
        Assert.DoesNotContain(found, f => f is RoomFile);
        Assert.Contains(ServiceFor(new User("bo", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = PermissionLevel.FullAccess })
            .GetFilesFor<Room>(), f => f.Id == roomFile);
    }
}
