using Desktop.Articles.Managers;
using Desktop.Common.Specification.ViewModels;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.DynGUI;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>
/// The specification pane's forms (033) for the item selected in the perspective's scope,
/// with the view filter the article takes from its article level (042's manager).
/// </summary>
public sealed class SpecificationPaneTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly string suffix = Guid.NewGuid().ToString("N")[..8];

    public SpecificationPaneTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    private sealed class Fields : IProductFieldDataManager
    {
        public bool ReadOnly => false;
        public bool MarkElements => false;
        public bool Save() => true;
        public bool HasAnyFieldDataChanged() => false;
        public MarkType GetMarkTypeIfFlagHasAny(string flagNo) => default;
        public bool FlagIsReadOnly(string flagNo) => false;
        public int ItemId => 0;
        public void LoadById(int id) { }
        public bool HasItem() => false;
        public IDynamicFieldData GetField(FieldCache fieldDefinition) => null!;
        public IDynamicFieldData CreateField(FieldCache fieldDefinition) => null!;
        public object[] GetAsArrayVulcan(string flagNo) => Array.Empty<object>();
        public object[] GetAllDerivedDataVulcan() => Array.Empty<object>();
    }

    private int Insert(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql.Replace("{s}", suffix), null));

    /// <summary>A level under a level of the view type (made with the elements), and an article in it.</summary>
    private int ArticleUnderViewType(string viewType, params string[] elements)
    {
        Insert($"INSERT INTO article_view_type (type) VALUES ('{viewType}{{s}}') RETURNING 0");
        foreach (var element in elements)
            Insert($"INSERT INTO article_view (flag_no, group_no, group_element_no, type) VALUES ('1', '2', '{element}', '{viewType}{{s}}') RETURNING 0");
        var top = Insert($"INSERT INTO article_func_structure (no, name, view_type) VALUES ('L', 'Top', '{viewType}{{s}}') RETURNING id");
        var level = Insert($"INSERT INTO article_func_structure (no, name, parent) VALUES ('L.1', 'Under', {top}) RETURNING id");
        return Insert($"INSERT INTO article (no, name, level_id) VALUES ('A-{{s}}', 'Pump', {level}) RETURNING article_id");
    }

    private ArticleLevelInheritedPropertiesManager Manager(Mediator scope) =>
        new(scope, new ArticleViewFilterHandler(null!, null!, new NpgsqlTestItemBuilderFactory(executer)), null!);

    [Fact]
    public void A_product_selected_in_the_scope_shows_its_specification_with_its_articles_view_filter()
    {
        var article = ArticleUnderViewType("Pumps", "3", "4");
        var product = Insert($"INSERT INTO offered_article (article_id, article_no, article_name) VALUES ({article}, 'P-1', 'Pump') RETURNING offered_article_id");
        var scope = new Mediator("articles");
        scope.For<Product>().Selection.Set(new NpgsqlTestItemBuilderFactory(executer).Get<Product>().Filter(f => f.Where(p => p.Id).IsEqualTo(product)).Get());
        var made = 0;

        var specification = new ProductSpecificationViewModel(scope, new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()),
            scope.For<Product>().Selection.Get(), Manager(scope), null!, executer, () => { made++; return new Fields(); });
        specification.Load();

        Assert.Equal(new[] { product }, specification.VOItems);
        Assert.Equal(1, made);
        Assert.Equal("Pumps" + suffix, specification.ViewFilter.Name);
        Assert.Equal(new[] { "3", "4" }, specification.ViewFilter.FilterElements.Select(e => e.GroupElementNumber).OrderBy(e => e));
        Assert.Equal("P-1 Pump", specification.Label);
    }

    /// <summary>A product of an article under a responsibility the user has the given rights over.</summary>
    private Product ProductWithRights(PermissionLevel rights)
    {
        var article = Insert($"INSERT INTO responsibility (code) VALUES ('R{(int) rights}{{s}}'); INSERT INTO users (username) VALUES (current_user) ON CONFLICT DO NOTHING;" +
            $" INSERT INTO user_responsibility VALUES (current_user, 'R{(int) rights}{{s}}', {(int) rights}); INSERT INTO article (no, responsibility) VALUES ('A', 'R{(int) rights}{{s}}') RETURNING article_id");
        var product = Insert($"INSERT INTO offered_article (article_id, article_no) VALUES ({article}, 'P') RETURNING offered_article_id");
        return new NpgsqlTestItemBuilderFactory(executer).Get<Product>().GetItem(product);
    }

    [Fact]
    public void Products_can_be_edited_when_one_of_them_grants_the_user_more_than_read_permission()
    {
        var (read, write) = (ProductWithRights(PermissionLevel.Read), ProductWithRights(PermissionLevel.Write));
        ProductSpecificationViewModel Of(params Product[] products) => new(new Mediator("articles"),
            new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()), products, null!, null!, executer, () => new Fields());

        Assert.True(Of(read).IsReadOnly);
        Assert.False(Of(read, write).IsReadOnly);
        Assert.False(Of(write).IsReadOnly);
    }

    [Fact]
    public void Several_articles_show_the_elements_all_their_view_types_show_and_articles_without_one_add_no_filter()
    {
        var scope = new Mediator("articles");
        var levelOf = (int id) => Insert($"SELECT level_id FROM article WHERE article_id = {id}");
        var pumps = levelOf(ArticleUnderViewType("Pumps", "3", "4"));
        var fans = levelOf(ArticleUnderViewType("Fans", "4", "5"));
        var plain = Insert("INSERT INTO article_func_structure (no, name) VALUES ('P', 'Plain') RETURNING id");

        var both = Manager(scope).GetViewFilter(new[] { new Article { ArticleLevelId = pumps }, new Article { ArticleLevelId = fans }, new Article { ArticleLevelId = plain } });

        Assert.Equal(new[] { "4" }, both.FilterElements.Select(e => e.GroupElementNumber));
        Assert.Null(Manager(scope).GetViewFilter(new[] { new Article { ArticleLevelId = plain } }));
    }
}
