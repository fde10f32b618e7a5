using Desktop.Articles.ProductDialog;
using Domain;
using Frontend.Infrastructure.BugReporting;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Xunit;

namespace Galtenix.Tests.DesktopArticles
{
    /// <summary>
    /// The product dialog that the legacy product list opens (029 OpenProduct) reads the product it
    /// steps to from the test database; an id that reads none is reported.
    /// </summary>
    public sealed class ProductOpenDialogTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

        public ProductOpenDialogTests() => executer.BeginTransaction();

        public void Dispose() => executer.Dispose();

        private sealed class Errors : IErrorHandler
        {
            public List<string> Reported { get; } = new();
            public void HandleException(Exception exception) => Reported.Add(exception.Message);
            public void HandleError(string error) => Reported.Add(error);
            public Task HandleExceptionAsync(Exception exception, CancellationToken cancellationToken = default) => Task.CompletedTask;
        }

        [Fact]
        public void Stepping_to_a_product_shows_its_number_and_name_and_a_missing_one_is_reported()
        {
            var first = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO offered_article (article_no, article_name) VALUES ('P-1', 'Sink') RETURNING offered_article_id", null));
            var next = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO offered_article (article_no, article_name) VALUES ('P-2', 'Tap') RETURNING offered_article_id", null));
            var errors = new Errors();
            var dialog = new OpenDialog(new NpgsqlTestItemBuilderFactory(executer).Get<Product>(), errors);

            Assert.True(dialog.Load(first));
            Assert.Equal("Sink", dialog.ViewModel.Name);
            Assert.True(dialog.Load(next));
            Assert.Equal(("P-2", "Tap"), (dialog.ViewModel.Number, dialog.ViewModel.Name));

            Assert.False(dialog.Load(-1));
            Assert.Equal("Tap", dialog.ViewModel.Name);
            Assert.Single(errors.Reported);
        }
    }
}
