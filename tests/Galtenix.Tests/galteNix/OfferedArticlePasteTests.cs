using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// Pasting a copied offered article into the detail window fills its edits by code; the window
/// sees that as an edit, so a later Save writes the pasted values.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class OfferedArticlePasteTests
{
    [Fact]
    public void A_paste_marks_the_detail_window_changed_after_a_load_left_it_unchanged()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var window = new OfferedArticleDetailWindow(null, project);
            var copied = new OfferedArticle(0, project, null, null) { ModelNo = "B-2" };

            window.Load(new OfferedArticle(0, project, null, null), true);
            Assert.False(window.HasChanged);

            window.Paste(copied);

            Assert.True(window.HasChanged);
        }
        finally
        {
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
