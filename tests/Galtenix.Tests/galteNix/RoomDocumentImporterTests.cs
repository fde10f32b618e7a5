using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The room document import (RoomDocumentImporterDialog, opened by the client's legacy-dialog
/// listener on RequestImportRoomDocumentDialog) puts a file on every room whose identifier is the
/// file's name; its run (DoActions) joins the folder and each file's name with a backslash
/// (FileImportDialog._GetFiles), which Linux takes as part of the name, so there no file matches a
/// room. The test reads the rooms the run matches against (LoadRoomsMaps): the project's rooms not
/// deleted, keyed upper-cased by the identifier chosen in the dialog (the function number unless
/// changed), rooms sharing one key kept together.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomDocumentImporterTests
{
    private sealed class ImporterProbe(Project project) : RoomDocumentImporterDialog(IntPtr.Zero, project)
    {
        public Dictionary<string, List<Room>> Rooms()
        {
            LoadRoomsMaps();
            return oAllRooms;
        }
    }

    [Fact]
    public void The_import_matches_file_names_to_the_projects_rooms_by_upper_cased_function_number()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        object Scalar(string sql) => executer.ExecuteScalar(sql, new ParamDictionary());
        try
        {
            var project = LegacyProject.Open(executer, "125", LegacyProject.Tester());
            ProjectBase.CurrentInstance = project;
            var level = Scalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('125', '1', 'Ground') RETURNING id");
            var other = Scalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('125x', '1', 'Other') RETURNING id");
            Scalar($"INSERT INTO room (level, room_func_no, name, deleted) VALUES ({level}, 'imp-1.01', 'Office', false), ({level}, 'IMP-1.02', 'Lab', false), ({level}, 'imp-1.02', 'Lab annex', false), ({level}, 'imp-1.03', 'Gone', true), ({other}, 'imp-9.01', 'Elsewhere', false)");

            var rooms = new ImporterProbe(project).Rooms();

            Assert.Equal(new[] { "IMP-1.01", "IMP-1.02" }, rooms.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "Lab", "Lab annex" }, rooms["IMP-1.02"].Select(r => r.Name).OrderBy(n => n));
        }
        finally
        {
            Scalar("SELECT delete_room_level(id) FROM room_function_structure WHERE project_id IN ('125', '125x') AND parent IS NULL");
            ProjectBase.CurrentInstance = null;
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
