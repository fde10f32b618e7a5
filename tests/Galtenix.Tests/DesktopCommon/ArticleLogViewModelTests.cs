using Desktop.Common.Logs.LogEntries;
using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace Galtenix.Tests.DesktopCommon
{
    /// <summary>
    /// An article's change history: the article log list reads the log rows of the single
    /// selected article (not those of others), with the user who made each change.
    /// </summary>
    public sealed class ArticleLogViewModelTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

        public ArticleLogViewModelTests() => executer.BeginTransaction();

        public void Dispose() => executer.Dispose();

        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null!));

        [Fact]
        public async Task The_selected_articles_log_rows_are_read_with_their_user()
        {
            executer.ExecuteScalar("INSERT INTO users (username, full_name) VALUES ('anna_log', 'Anna Berg') RETURNING username", null!);
            var desk = Scalar("INSERT INTO article (no, name) VALUES ('A-1', 'Desk') RETURNING article_id");
            var chair = Scalar("INSERT INTO article (no, name) VALUES ('A-2', 'Chair') RETURNING article_id");
            Scalar($"INSERT INTO log_article (time, username, action, field, old_value, new_value, article_id) VALUES ('2026-01-01', 'anna_log', 'Edit', 'Name', 'Tabel', 'Table', {desk}) RETURNING id");
            Scalar($"INSERT INTO log_article (time, username, action, field, old_value, new_value, article_id) VALUES ('2026-02-01', 'anna_log', 'Edit', 'Name', 'Table', 'Desk', {desk}) RETURNING id");
            Scalar($"INSERT INTO log_article (time, username, action, field, old_value, new_value, article_id) VALUES ('2026-03-01', 'anna_log', 'Edit', 'Name', 'Stool', 'Chair', {chair}) RETURNING id");

            // The list's own constructor sets WPF's sort type (WindowsBase, absent on Linux): the
            // filter the list reads the selected article's rows with is taken from an instance
            // made without it, and read through the builder the list reads with.
            var list = (ArticleLogViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ArticleLogViewModel));
            var createFilter = typeof(ArticleLogViewModel).GetMethod("CreateLogEntryFilter", BindingFlags.Instance | BindingFlags.NonPublic)!;
            var filter = (DbFilter)createFilter.Invoke(list, new object[] { new[] { new Article { Id = desk } } })!;
            var read = await new NpgsqlTestItemBuilderFactory(executer).Get<ArticleLogEntry>().Filter(filter).Including(x => x.User).GetAsync(CancellationToken.None);

            var rows = read.OrderByDescending(r => r.Time).ToList();
            Assert.Equal(new[] { "Desk", "Table" }, rows.Select(r => r.NewValue));
            Assert.Equal("Anna Berg", rows[0].User.FullName);
        }
    }
}
