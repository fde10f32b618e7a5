using Desktop.Common;
using Desktop.Common.Products;
using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>
/// The assignments of a new product that the create-product-for-article dialog offers
/// (033 AssignProductImplementation), on the program's positional executer.
/// </summary>
public sealed class AssignProductTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly StandardKernel kernel = new(new DesktopCommonModule());

    public AssignProductTests()
    {
        executer.BeginTransaction();
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
    }

    public void Dispose()
    {
        kernel.Dispose();
        executer.Dispose();
    }

    private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null));

    /// <summary>
    /// An article with an occurrence without a product and a selected one with another product: the
    /// new product goes to none, to the selected one only, to the selected one and those without one,
    /// or to all the user may write (none under Read over the article's responsibility).
    /// </summary>
    [Theory]
    [InlineData(AssignProductOption.None, PermissionLevel.Write, false, false)]
    [InlineData(AssignProductOption.SelectedOccurrences, PermissionLevel.Write, false, true)]
    [InlineData(AssignProductOption.SelectedAndAllWithoutProduct, PermissionLevel.Write, true, true)]
    [InlineData(AssignProductOption.AllOccurrences, PermissionLevel.Read, false, false)]
    public void The_chosen_option_gives_the_product_to_its_occurrences(AssignProductOption option, PermissionLevel rights, bool freeTakesIt, bool selectedTakesIt)
    {
        var responsibility = "ap-" + Guid.NewGuid().ToString("N");
        var articleId = Scalar($"INSERT INTO responsibility (code) VALUES ('{responsibility}'); INSERT INTO users (username) VALUES (current_user) ON CONFLICT DO NOTHING;" +
            $" INSERT INTO user_responsibility VALUES (current_user, '{responsibility}', {(int) rights}); INSERT INTO article (no, responsibility) VALUES ('ap', '{responsibility}') RETURNING article_id");
        var oldProduct = Scalar($"INSERT INTO offered_article (article_id) VALUES ({articleId}) RETURNING offered_article_id");
        var newProduct = Scalar($"INSERT INTO offered_article (article_id) VALUES ({articleId}) RETURNING offered_article_id");
        var free = Scalar($"INSERT INTO occurrence (article_id) VALUES ({articleId}) RETURNING occurrence_id");
        var selected = Scalar($"INSERT INTO occurrence (article_id, product_id) VALUES ({articleId}, {oldProduct}) RETURNING occurrence_id");

        var choice = new CreateProductForArticleChoice(kernel.Get<ISqlExecuterWithParams>(), new Article { Id = articleId },
            new List<Occurrence> { new() { Id = selected, ArticleId = articleId } }, option);
        var result = choice.GetMethod().Assign(new Product { Id = newProduct });

        Assert.True(result.IsSuccessfull);
        var expected = new[] { (free, freeTakesIt), (selected, selectedTakesIt) }.Where(x => x.Item2).Select(x => x.Item1).OrderBy(id => id);
        Assert.Equal(expected, result.AffectedOccurrenceIds.OrderBy(id => id));
        Assert.Equal(freeTakesIt ? newProduct : 0, Scalar($"SELECT coalesce(product_id, 0) FROM occurrence WHERE occurrence_id = {free}"));
        Assert.Equal(selectedTakesIt ? newProduct : oldProduct, Scalar($"SELECT product_id FROM occurrence WHERE occurrence_id = {selected}"));
    }
}
