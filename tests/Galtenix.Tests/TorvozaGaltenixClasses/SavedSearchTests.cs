using System.Collections.Generic;
using System.Linq;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// A room search saved from the room search window (AbstractSearchViewWindow.SaveFilter) is listed
/// by the project's room manager with its condition, and gone after DeleteFilter's delete of the listed one.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class SavedSearchTests
{
    [Fact]
    public void A_saved_room_search_is_listed_by_the_room_manager_until_deleted()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            // The legacy login's user is the database user.
            var user = new User((string)executer.ExecuteScalar("SELECT current_user::text", new ParamDictionary()), new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = LegacyProject.Open(executer, "20", user);
            var search = new SearchViewWindowResult(0, project) { SavedReportType = "Room" };
            search.AddWhereCondition("AND", "r.name = ?", new XSharp.__Array(new XSharp.__Usual[] { "Ward" }));
            ((DBRecord)search).Name = "Wards-J020";
            Assert.True(search.Save());

            SearchViewWindowResult Listed() => project.RoomManager.SavedSearches.Select(u => (SearchViewWindowResult)XSharp.__Usual.ToObject(u))
                .SingleOrDefault(s => ((DBRecord)s).Name == "Wards-J020");
            var listed = Listed();
            Assert.Contains("r.name", listed.WherePart);

            // The window's saved-filter box holds the listed searches (LoadSavedFilters).
            listed.Delete();
            Assert.True(listed.Save());
            project.RoomManager.ResetSavedSearches();
            Assert.Null(Listed());
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM report_saved WHERE name = 'Wards-J020'", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    [Fact]
    public void A_saved_search_value_with_a_question_mark_is_stored_as_typed()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "20", LegacyProject.Tester());
            var search = new SearchViewWindowResult(0, project) { SavedReportType = "Room" };
            search.AddWhereCondition("AND", "r.name = ? AND r.room_func_no = ?", new XSharp.__Array(new XSharp.__Usual[] { "Store?", "1.2" }));
            ((DBRecord)search).Name = "Store-J020";
            Assert.True(search.Save());

            Assert.Equal("((r.name = 'Store?' AND r.room_func_no = '1.2'))", (string)executer.ExecuteScalar("SELECT where_part FROM report_saved WHERE name = 'Store-J020'", new ParamDictionary()));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM report_saved WHERE name = 'Store-J020'", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
