using Desktop.Articles.ArticleDialog;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.DynGUI;
using Xunit;

namespace Galtenix.Tests.DesktopArticles
{
    /// <summary>
    /// The article dialog that ArticleManagerOpenArticle opens reads the article it steps to
    /// from the test database, and saves the changed specification fields of the one it leaves.
    /// </summary>
    public sealed class ArticleOpenDialogTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

        public ArticleOpenDialogTests() => executer.BeginTransaction();

        public void Dispose() => executer.Dispose();

        private sealed class Fields : IArticleFieldDataManager
        {
            public int Saved;
            public bool Changed { get; set; }
            public bool ReadOnly => false;
            public bool MarkElements => false;
            public int ItemId { get; private set; }
            public bool Save() { Saved++; Changed = false; return true; }
            public bool HasAnyFieldDataChanged() => Changed;
            public MarkType GetMarkTypeIfFlagHasAny(string flagNo) => default;
            public bool FlagIsReadOnly(string flagNo) => false;
            public void LoadById(int id) => ItemId = id;
            public bool HasItem() => ItemId != 0;
            public IDynamicFieldData GetField(FieldCache fieldDefinition) => null;
            public IDynamicFieldData CreateField(FieldCache fieldDefinition) => null;
            public object[] GetAsArrayVulcan(string flagNo) => Array.Empty<object>();
            public object[] GetAllDerivedDataVulcan() => Array.Empty<object>();
        }

        [Fact]
        public void Stepping_to_the_next_article_saves_the_changed_fields_and_shows_it()
        {
            var first = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO article (no, name) VALUES ('A-1', 'Sink') RETURNING article_id", null));
            var next = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO article (no, name) VALUES ('A-2', 'Tap') RETURNING article_id", null));
            var made = new List<Fields>();
            var dialog = new OpenDialog(null, executer, null, null, null, null, null, null,
                () => { var f = new Fields(); made.Add(f); return f; }, null);

            Assert.True(dialog.Load(first));
            Assert.Equal(first, made[0].ItemId);
            made[0].Changed = true;
            Assert.True(dialog.Load(next));

            Assert.Equal(1, made[0].Saved);
            Assert.Equal(("A-2", "Tap", next), (dialog.ViewModel.Number, dialog.ViewModel.Name, made[1].ItemId));
        }
    }
}
