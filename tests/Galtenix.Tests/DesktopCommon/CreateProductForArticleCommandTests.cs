using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Common.Dialogs.Product;
using Desktop.Common.Events;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Products;
using Domain;
using Domain.Services;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Ninject;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>033's create-product-for-article command, made by the command factory from the program's bindings,
/// saves the product filled in the new-product dialog and assigns it to the article's occurrences by the option chosen.</summary>
public sealed class CreateProductForArticleCommandTests : IDisposable, ICreateProductService
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly StandardKernel kernel = new();
    private readonly Mediator scope = new("products");
    private readonly Dictionary<string, PermissionLevel> responsibilities = new();
    private readonly User user;
    private AssignProductOption? option = AssignProductOption.AllOccurrencesWithoutProduct;
    private bool confirmNewProduct = true;

    private sealed class Perspective : PerspectiveFake { public override IViewsHandler Views { get; } = new ViewsHandler(_ => null!); }
    public CreateProductForArticleChoice ShowCreateProductForArticleDialog(Article article) =>
        new(kernel.Get<ISqlExecuterWithParams>(), article, scope.For<Occurrence>().Selection.Get().ToList(), option);

    public CreateProductForArticleCommandTests()
    {
        executer.BeginTransaction();
        user = new User("anna", responsibilities, new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Write };
        kernel.Load(new DesktopCommonModule(), new DomainServicesModule(), new OrmNinjectModule());
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
        kernel.Bind<Mediator>().ToConstant(scope);
        kernel.Bind<IUser>().ToConstant(user);
        kernel.Bind<IPerspectiveModule>().ToConstant(new Perspective());
        kernel.Bind<IItemCache>().To<ItemsCache>();
        kernel.Rebind<IMessageBoxService>().To<MessageBoxService>();
        kernel.Rebind<ICreateProductService>().ToConstant(this);
        Messenger.GlobalMessenger.SubscribeTo<RequestNewProductDialog>(FillIn);
    }

    public void Dispose()
    {
        Messenger.GlobalMessenger.UnsubscribeFrom<RequestNewProductDialog>(this);
        kernel.Dispose(); executer.Dispose();
    }

    private void FillIn(RequestNewProductDialog request) =>
        (request.Product.Number, request.Product.Name, request.DialogResult) = ("P-46", "Pump", confirmNewProduct);

    private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null));

    private (Article article, int free, int taken, int otherProduct) NewArticleWithOccurrences(PermissionLevel rights)
    {
        var responsibility = "cp-" + Guid.NewGuid().ToString("N");
        var articleId = Scalar($"INSERT INTO responsibility (code) VALUES ('{responsibility}'); INSERT INTO users (username) VALUES (current_user) ON CONFLICT DO NOTHING;" +
            $" INSERT INTO user_responsibility VALUES (current_user, '{responsibility}', {(int) rights}); INSERT INTO article (no, responsibility) VALUES ('cp', '{responsibility}') RETURNING article_id");
        var otherProduct = Scalar($"INSERT INTO offered_article (article_id, article_no) VALUES ({articleId}, 'old') RETURNING offered_article_id");
        var free = Scalar($"INSERT INTO occurrence (article_id) VALUES ({articleId}) RETURNING occurrence_id");
        var taken = Scalar($"INSERT INTO occurrence (article_id, product_id) VALUES ({articleId}, {otherProduct}) RETURNING occurrence_id");
        return (kernel.Get<IDbItemBuilderFactory>().Get<Article>().GetItem(articleId), free, taken, otherProduct);
    }

    private int ProductOf(int occurrenceId) => Scalar($"SELECT coalesce(product_id, 0) FROM occurrence WHERE occurrence_id = {occurrenceId}");

    [Fact]
    public void A_product_created_for_the_article_is_saved_and_given_to_its_occurrences_without_one()
    {
        var (article, free, taken, otherProduct) = NewArticleWithOccurrences(PermissionLevel.Write);
        var command = kernel.Get<ICommandFactory>().Create<CreateProductForArticleCommand>();
        var added = new List<Product>();
        scope.For<Product>().Add.After.AddHandler((List<Product> items) => added.AddRange(items));
        scope.For<Article>().Selection.Set(article);
        Assert.True(command.CanExecute(null));
        command.Execute(null);
        var product = Assert.Single(added);
        Assert.Equal(1, Scalar($"SELECT count(*) FROM offered_article WHERE offered_article_id = {product.Id} AND article_id = {article.Id} AND article_no = 'P-46' AND article_name = 'Pump'"));
        Assert.Equal((product.Id, otherProduct), (ProductOf(free), ProductOf(taken)));

        // Every occurrence of the article the user may write takes the next product, assigned or not.
        option = AssignProductOption.AllOccurrences;
        command.Execute(null);
        Assert.Equal((added[1].Id, added[1].Id), (ProductOf(free), ProductOf(taken)));
    }

    [Fact]
    public void Cancelling_either_dialog_saves_no_product_and_the_rules_ask_for_one_saved_article_the_user_may_give_products()
    {
        var (article, free, _, _) = NewArticleWithOccurrences(PermissionLevel.Read);
        var command = kernel.Get<ICommandFactory>().Create<CreateProductForArticleCommand>();
        foreach (var selection in new[] { Array.Empty<Article>(), new[] { article, article }, new[] { new Article() } })
        {
            scope.For<Article>().Selection.Set(selection);
            Assert.False(command.CanExecute(null));
        }
        // The article is read-only to this user (Read over its responsibility): only a responsibility
        // the user may write products for lets the command run.
        scope.For<Article>().Selection.Set(article);
        Assert.False(command.CanExecute(null));
        responsibilities["cp-any"] = PermissionLevel.Write;
        Assert.True(command.CanExecute(null));
        user.EquipmentRights = PermissionLevel.Read;
        Assert.False(command.CanExecute(null));
        (user.EquipmentRights, confirmNewProduct) = (PermissionLevel.Write, false);
        command.Execute(null);
        (confirmNewProduct, option) = (true, null);
        command.Execute(null);
        Assert.Equal(1, Scalar($"SELECT count(*) FROM offered_article WHERE article_id = {article.Id}"));
        Assert.Equal(0, ProductOf(free));
    }
}
