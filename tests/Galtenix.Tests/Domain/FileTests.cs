using Domain;
using Domain.Services;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public sealed class FileTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly List<int> classificationIds = new();
    private int fileId;

    public void Dispose()
    {
        executer.ExecuteNonQuery($"DELETE FROM file WHERE fileid = {fileId}", null!);
        classificationIds.AsEnumerable().Reverse().ToList()
            .ForEach(id => executer.ExecuteNonQuery($"DELETE FROM file_classification WHERE id = {id}", null!));
        executer.Dispose();
    }

    private int Classification(string name, int parentId)
    {
        var id = (int)executer.ExecuteScalar($"INSERT INTO file_classification (name, parent_id) VALUES ('{name}', {parentId}) RETURNING id", null!);
        classificationIds.Add(id);
        return id;
    }

    [Fact]
    public void A_file_is_read_with_its_classifications_their_paths_and_the_joined_classification_column()
    {
        var drawings = Classification("Drawings", 0);
        var plans = Classification("Plans", drawings);
        var manuals = Classification("Manuals", 0);
        executer.ExecuteNonQuery("INSERT INTO users (username) VALUES ('anna') ON CONFLICT DO NOTHING", null!);
        fileId = (int)executer.ExecuteScalar("INSERT INTO file (document_name, size, uploaded_by, updated_by) VALUES ('plan.pdf', 1536, 'anna', 'bob') RETURNING fileid", null!);
        executer.ExecuteNonQuery($"INSERT INTO file_classification_map (fileid, classification_id) VALUES ({fileId}, {plans}), ({fileId}, {manuals})", null!);
        var readers = DbItemBuilderFactory.CreateLegacy(() => executer, () => null!, DbItemMapperFactory.Instance);
        var classificationColumn = ItemPropertyMapperFactory.CreateNew().Get<FileMeta>().GetPropertyRecursiveById(FilePropertyMapper.FileClassificationsPropertyId);

        var file = readers.Get<FileMeta>().Including(f => f.Classifications).Including(f => f.CreatedBy).GetItem(fileId);
        var joined = (string)readers.Get<FileMeta>().WithAttributes(new[] { classificationColumn }).GetItem(fileId).GetValue(classificationColumn);

        Assert.Equal("plan.pdf", file.Name);
        Assert.Equal("1.5 KB", file.SizeAsString.Replace(',', '.'));
        Assert.Equal("anna", file.CreatedBy.UserName);
        Assert.Equal(new[] { "Drawings / Plans", "Manuals" }, file.Classifications.Select(c => c.FullName).OrderBy(n => n));
        Assert.Equal(new[] { "Drawings / Plans", "Manuals" }, joined.Split(", ").OrderBy(n => n));
    }

    [Fact]
    public void A_room_file_is_read_with_the_rooms_it_is_attached_to_and_its_own_classifications()
    {
        executer.BeginTransaction();
        var drawings = Classification("Drawings", 0);
        var rooms = new[] { "101", "102" }.Select(no => (int)executer.ExecuteScalar($"INSERT INTO room (room_func_no, name) VALUES ('{no}', 'Office') RETURNING id", null!)).ToList();
        var roomFileId = (int)executer.ExecuteScalar("INSERT INTO room_file (document_name) VALUES ('layout.dwg') RETURNING fileid", null!);
        executer.ExecuteNonQuery($"INSERT INTO room_file_map (fileid, room_id) VALUES ({roomFileId}, {rooms[0]}), ({roomFileId}, {rooms[1]})", null!);
        executer.ExecuteNonQuery($"INSERT INTO room_file_classification_map (fileid, classification_id) VALUES ({roomFileId}, {drawings})", null!);
        var readers = DbItemBuilderFactory.CreateLegacy(() => executer, () => null!, DbItemMapperFactory.Instance);

        var file = readers.Get<RoomFile>().Including(f => f.Rooms).Including(f => f.Classifications).GetItem(roomFileId);

        Assert.Equal("layout.dwg", file.Name);
        Assert.Equal(new[] { "101", "102" }, file.Rooms.Select(r => r.RoomFunctionNumber).OrderBy(n => n));
        Assert.Equal("Drawings", Assert.Single(file.Classifications).FullName);
    }

    [Fact]
    public void Copying_a_file_replaces_the_classifications_and_keeps_the_id()
    {
        var target = new FileMeta { Id = 7, Name = "old.txt", Classifications = { new FileClassification { Id = 1 } } };
        var source = new FileMeta { Id = 9, Name = "new.txt", Classifications = { new FileClassification { Id = 2 } } };

        target.CopyFrom(source);

        Assert.Equal((7, "new.txt"), (target.Id, target.Name));
        Assert.Equal(2, Assert.Single(target.Classifications).Id);
    }
}
