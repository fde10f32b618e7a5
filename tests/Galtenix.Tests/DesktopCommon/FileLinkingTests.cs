using Desktop.Common.Files;
using Domain;
using Domain.Services.Files;
using Frontend.Infrastructure.Documents;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>Files of a kind read with their items, linked to more items and saved, and found by kind and folder, against the test database.</summary>
public sealed class FileLinkingTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly List<string> cleanup = new();

    public void Dispose()
    {
        cleanup.AsEnumerable().Reverse().ToList().ForEach(sql => executer.ExecuteNonQuery(sql, null!));
        executer.Dispose();
    }

    private int Insert(string sql, string table, string key)
    {
        var id = (int)executer.ExecuteScalar(sql, null!);
        cleanup.Add($"DELETE FROM {table} WHERE {key} = {id}");
        return id;
    }

    private GenericFileService FileService() => new(new GenericFileTypeService(DbItemMapperFactory.Instance), new NpgsqlTestItemBuilderFactory(executer), DbItemMapperFactory.Instance);

    private FilePersisterServiceFactory Persisters() => new(executer, DbItemMapperFactory.Instance, new Lazy<IUploadService>(() => throw new InvalidOperationException("no content to send")));

    private static User UserWith(PermissionLevel equipmentRights) =>
        new("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = equipmentRights };

    [Fact]
    public void A_file_read_as_its_kind_keeps_its_items_and_is_saved_linked_to_one_more()
    {
        var desk = Insert("INSERT INTO article (no, name) VALUES ('L-1', 'Desk') RETURNING article_id", "article", "article_id");
        var chair = Insert("INSERT INTO article (no, name) VALUES ('L-2', 'Chair') RETURNING article_id", "article", "article_id");
        var fileId = Insert("INSERT INTO article_file (document_name) VALUES ('manual.pdf') RETURNING fileid", "file", "fileid");
        executer.ExecuteNonQuery($"INSERT INTO article_file_map (fileid, article_id) VALUES ({fileId}, {desk})", null!);
        var picked = new NpgsqlTestItemBuilderFactory(executer).Get<FileMeta>().GetItem(fileId);

        var file = FileService().ReadAs<ArticleFile>(picked);
        var linkedBefore = file.Articles.Select(a => a.Id).ToList();
        var data = new FileData(file);
        var chairArticle = new NpgsqlTestItemBuilderFactory(executer).Get<Article>().GetItem(chair);
        data.LinkTo(chairArticle);
        data.LinkTo(chairArticle);
        var saved = Persisters().GetFor(picked, data).Save(null!);

        Assert.Equal(new[] { desk }, linkedBefore);
        Assert.IsType<ArticleFile>(saved);
        Assert.Equal(new[] { chair, desk }.OrderBy(i => i), FileService().ReadAs<ArticleFile>(picked).Articles.Select(a => a.Id).OrderBy(i => i));
    }

    /// <summary>The room command, handed the files the user picked in its file dialog (a WPF dialog, so not shown here).</summary>
    private sealed class RoomLinks(Lazy<IGenericFileService> files, IFilePersisterServiceFactory persisters)
        : Desktop.Rooms.Commands.LinkFilesToRoomsCommand(new Frontend.Infrastructure.Notification.Mediator("rooms"), null!, files, persisters, null!, null!, null!, null!, null!)
    {
        public void Picked(IEnumerable<Room> rooms, params FileMeta[] picked) => OnLinkFilesToEntities(rooms, picked);
    }

    [Fact]
    public void A_file_linked_to_one_of_the_selected_rooms_is_linked_to_the_other_rooms_as_well_and_to_each_room_once()
    {
        var lab = Insert("INSERT INTO room (name) VALUES ('Lab') RETURNING id", "room", "id");
        var store = Insert("INSERT INTO room (name) VALUES ('Store') RETURNING id", "room", "id");
        var fileId = Insert("INSERT INTO room_file (document_name) VALUES ('plan.pdf') RETURNING fileid", "file", "fileid");
        executer.ExecuteNonQuery($"INSERT INTO room_file_map (fileid, room_id) VALUES ({fileId}, {lab})", null!);
        var picked = new NpgsqlTestItemBuilderFactory(executer).Get<FileMeta>().GetItem(fileId);
        var command = new RoomLinks(new Lazy<IGenericFileService>(FileService), Persisters());

        command.Picked(new[] { new Room { Id = lab }, new Room { Id = store } }, picked);

        var again = new FileData(FileService().ReadAsSourceType(picked));
        again.LinkTo(new Room { Id = store });

        Assert.Equal(new[] { lab, store }, FileService().ReadAs<RoomFile>(picked).Rooms.Select(r => r.Id).OrderBy(i => i));
        Assert.Equal(new[] { lab, store }, again.Rooms.Select(r => r.Id).OrderBy(i => i));
    }

    [Fact]
    public void Files_are_told_apart_by_the_kind_they_are_kept_as_and_counted_per_folder()
    {
        var folder = Insert("INSERT INTO file_classification (name) VALUES ('Manuals') RETURNING id", "file_classification", "id");
        var articleFile = Insert("INSERT INTO article_file (document_name) VALUES ('a.pdf') RETURNING fileid", "file", "fileid");
        var roomFile = Insert("INSERT INTO room_file (document_name) VALUES ('r.pdf') RETURNING fileid", "file", "fileid");
        executer.ExecuteNonQuery($"INSERT INTO article_file_classification_map (fileid, classification_id) VALUES ({articleFile}, {folder})", null!);
        executer.ExecuteNonQuery($"INSERT INTO room_file_classification_map (fileid, classification_id) VALUES ({roomFile}, {folder})", null!);
        var readers = new NpgsqlTestItemBuilderFactory(executer);
        var classifications = new FileClassificationService(readers, DbItemMapperFactory.Instance);
        var countColumn = classifications.GetFileCountAttribute<Article>();

        var plain = readers.Get<FileMeta>().GetItem(roomFile);
        var articleFilesInFolder = classifications.GetFilesFor<Article>(new FileClassification { Id = folder }, FileService().FilterByFileSource<Article>()).ToList();
        var roomFilesByName = readers.Get<FileMeta>().Filter(FileService().FilterByFileSource(typeof(Room)).And(new DbFilter("document_name LIKE '_.pdf'"))).Get();

        Assert.IsType<RoomFile>(FileService().ReadAsSourceType(plain));
        Assert.Equal(new[] { articleFile }, articleFilesInFolder.Select(f => f.Id));
        Assert.Contains(roomFilesByName, f => f.Id == roomFile);
        Assert.DoesNotContain(roomFilesByName, f => f.Id == articleFile);
        Assert.Equal(1L, Convert.ToInt64(readers.Get<FileClassification>().WithAttributes(new[] { countColumn }).GetItem(folder).GetValue(countColumn)));
    }

    [Fact]
    public void The_files_of_an_item_may_be_changed_only_when_the_user_reads_files_of_its_kind()
    {
        var reader = UserWith(PermissionLevel.Read);

        Assert.True(FileService().CanEditFileFunc<Article>(reader)(new Article()));
        Assert.False(FileService().CanEditFileFunc<Article>(UserWith(PermissionLevel.None))(new Article()));
    }

    [Fact]
    public void Linking_files_to_the_focused_kind_needs_an_editable_selection_and_keeps_the_kind_when_the_focus_leaves()
    {
        var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = PermissionLevel.Write };
        var scope = new Frontend.Infrastructure.Notification.Mediator("files");
        var command = new LinkFilesToGenericCommand(scope, user, new GenericFileTypeService(DbItemMapperFactory.Instance), new Lazy<IGenericFileService>(FileService),
            null!, new Lazy<IFileClassificationService>(() => null!), null!, null!, new Lazy<Desktop.Common.ILegacyDialog>(() => null!), null!);
        var refreshed = 0;
        command.CanExecuteChanged += (_, _) => refreshed++;

        scope.Focus.Set<object, Room>();
        var withoutSelection = command.CanExecute(null);
        var refreshedBefore = refreshed;
        scope.For<Room>().Selection.Set(new Room());
        var refreshedOnRoomSelection = refreshed > refreshedBefore;
        var withSelection = command.CanExecute(null);
        scope.Focus.Set<object>();
        var afterFocusLeft = command.CanExecute(null);
        user.RoomRights = PermissionLevel.Read;

        Assert.False(withoutSelection);
        Assert.True(refreshedOnRoomSelection);
        Assert.True(withSelection);
        Assert.True(afterFocusLeft);
        Assert.False(command.CanExecute(null));
    }
}
