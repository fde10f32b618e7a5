using Desktop.Articles.Commands;
using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Common.CommonDialogs;
using Domain;
using Domain.Services;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Integration.Concepts.Syntax;
using Ninject;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopArticles
{
    /// <summary>
    /// 042's make-child command, made by the container's command factory, puts the selected
    /// article under the chosen parent on the parent's level and offers to copy the parent's subs.
    /// </summary>
    public sealed class MakeChildCommandTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
        private readonly StandardKernel kernel = new();

        public MakeChildCommandTests() => executer.BeginTransaction();

        public void Dispose()
        {
            kernel.Dispose();
            executer.Dispose();
        }

        private sealed class ChosenParent(Article? parent) : ICommonArticleDialogs
        {
            public SelectSingleEntityResultSet<Article> SelectSingleArticleWithReadPermission(Maybe<DbFilter> filter) =>
                new(parent != null, parent!);
        }

        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null));

        private int NewArticle(string responsibility, int level) =>
            Scalar($"INSERT INTO article (no, name, level_id, responsibility) VALUES ('mc', 'mc', {level}, '{responsibility}') RETURNING article_id");

        /// <summary>
        /// The copy question is asked only when the parent has subs: here the child alone has one
        /// (the question would need WPF's message box, which throws on Linux).
        /// </summary>
        [Fact]
        public async Task The_selected_article_becomes_a_child_on_the_parents_level_without_a_question_when_the_parent_has_no_subs()
        {
            var responsibility = "mc-" + Guid.NewGuid().ToString("N");
            executer.ExecuteNonQuery($"INSERT INTO responsibility (code) VALUES ('{responsibility}'); INSERT INTO users (username) VALUES (current_user) ON CONFLICT DO NOTHING;" +
                                     $" INSERT INTO user_responsibility VALUES (current_user, '{responsibility}', 2)", null);
            var levelA = Scalar("INSERT INTO article_func_structure (no) VALUES ('A') RETURNING id");
            var levelB = Scalar("INSERT INTO article_func_structure (no) VALUES ('B') RETURNING id");
            int parentId = NewArticle(responsibility, levelB), childId = NewArticle(responsibility, levelA), subId = NewArticle(responsibility, levelA);
            executer.ExecuteNonQuery($"INSERT INTO article_sub_article VALUES ({childId}, {subId}, 3, false)", null);

            kernel.Load(new DesktopCommonModule(), new DomainServicesModule(), new OrmNinjectModule());
            kernel.Bind<ISqlExecuter>().ToConstant(executer);
            var scope = new Mediator("articles");
            kernel.Bind<Mediator>().ToConstant(scope);
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Read };
            kernel.Bind<IUserPermission>().ToConstant(user);
            kernel.Rebind<IMessageBoxService>().To<MessageBoxService>();
            var builder = kernel.Get<IDbItemBuilderFactory>().Get<Article>();
            kernel.Rebind<ICommonArticleDialogs>().ToConstant(new ChosenParent(builder.GetItem(parentId)));
            var command = kernel.Get<ICommandFactory>().Create<MakeChildCommand>();
            var completed = new List<Article>();
            scope.For<Article>().Edit.After.AddHandler((List<Article> items) => completed.AddRange(items));
            scope.For<Article>().Selection.Set(builder.GetItem(childId));

            Assert.False(command.CanExecute(null));
            user.EquipmentRights = PermissionLevel.Write;
            Assert.True(command.CanExecute(null));
            await command.ExecuteAsync(null);

            Assert.Equal(1, Scalar($"SELECT count(*) FROM article WHERE article_id = {childId} AND parent_id = {parentId} AND level_id = {levelB}"));
            Assert.Equal(1, Scalar($"SELECT count(*) FROM article_sub_article WHERE parent_id = {childId} AND sub_id = {subId} AND quantity = 3"));
            Assert.Equal(0, Scalar($"SELECT count(*) FROM article_sub_article WHERE parent_id = {parentId}"));
            var child = Assert.Single(completed);
            Assert.Equal(levelB, child.ArticleLevelId);
            // An article that has a parent is not offered again.
            scope.For<Article>().Selection.Set(child);
            Assert.False(command.CanExecute(null));
        }
    }
}
