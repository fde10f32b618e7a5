using Domain.Services.Images;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Xunit;

namespace Galtenix.Tests.DomainServices;

public sealed class ProjectImageServiceTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public void Dispose() => executer.Dispose();

    [Fact]
    public void A_projects_pictures_are_found_by_its_text_id_in_their_order()
    {
        executer.BeginTransaction();
        executer.ExecuteNonQuery(
            "INSERT INTO project_image (project_id, position, note) VALUES ('P1', 2, 'site'), ('P1', 1, 'logo'), ('P2', 0, 'other')",
            null!);
        var service = new ProjectImageService(new NpgsqlTestItemBuilderFactory(executer));

        var images = service.GetImagesMetadataById("P1", executer, canEdit: true);

        Assert.Equal(new[] { "logo", "site" }, images.Select(i => i.Note));
    }
}
