using Desktop.Common.Connection.Infrastructure;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Npgsql;
using Torvoza.Galtenix.Classes;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// A tender and its offers: its announcements, the offered article's window with its price
/// corrections and lifetime costs and the evaluation of a tender article's offers.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class PurchasingOfferTests : System.IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly IKernel? kernel = Container.NinjectInstance;
    private readonly Project project;

    public PurchasingOfferTests()
    {
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        Sql("INSERT INTO currency (code, rate) VALUES ('P29', 10), ('Q29', 1)");
        Sql("INSERT INTO tender (tender_id, project_id, name, tender_no) VALUES (2921, '1', 'Office chairs', '29.1-1')");
        Sql("INSERT INTO supplier (supplier_id, name) VALUES (2921, 'Seating Ltd'), (2922, 'Chairs Inc')");
        Sql("INSERT INTO article (article_id, article_func_no, name) VALUES (2921, '29.1', 'Chair')");
        Sql("INSERT INTO tender_article (tender_id, article_id, name) VALUES (2921, 2921, 'Office chair')");
        Sql("INSERT INTO offer (tender_id, supplier_id) VALUES (2921, 2921), (2921, 2922)");
        Sql("INSERT INTO offered_article (offered_article_id, tender_id, article_id, supplier_id, price, currency, article_name) VALUES (2921, 2921, 2921, 2921, 100, 'P29', 'Seat A'), (2922, 2921, 2921, 2922, 500, 'Q29', 'Seat B')");
        var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { TenderRights = PermissionLevel.Write };
        project = new Project("", "1", "Project", new RegistrylessAppData(executer, user), () => executer);
    }

    public void Dispose()
    {
        Sql("DELETE FROM offered_article WHERE tender_id = 2921");
        Sql("DELETE FROM tender WHERE tender_id = 2921");
        Sql("DELETE FROM tender_article_evaluation_matrix_criteria WHERE tender_id = 2921");
        Sql("DELETE FROM supplier WHERE supplier_id IN (2921, 2922)");
        Sql("DELETE FROM article WHERE article_id = 2921");
        Sql("DELETE FROM lifetimecost_category WHERE name LIKE '%29'");
        Sql("DELETE FROM currency WHERE code IN ('P29', 'Q29')");
        kernel?.Unbind<ISqlExecuter>();
        VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        executer.Dispose();
    }

    private void Sql(string sql) => executer.ExecuteNonQuery(sql, new ParamDictionary());

    [Fact]
    public void The_offered_article_window_shows_its_price_corrections_and_lifetime_costs_in_the_base_currency()
    {
        Sql("INSERT INTO price_correction (offered_article_id, comment, value, currency) VALUES (2921, 'Freight', 5, 'P29'), (2921, 'Discount', -20, 'Q29')");
        Sql("INSERT INTO lifetimecost_category (name, no) VALUES ('Service29', 1), ('Energy29', 2)");
        Sql("INSERT INTO article_lifetime_cost (offered_article_id, type, year, price) VALUES (2921, 'Service29', 1, 40), (2921, 'Energy29', 1, 2), (2921, 'Service29', 2, 40)");
        var offered = new OfferedArticle(2921, project, null, null);
        Assert.True(offered.Load(null));

        var window = new OfferedArticleDetailViewWindow(System.IntPtr.Zero, project, offered);

        Assert.Equal(1000m, (decimal)offered.CurrencyCalculatedPrice);
        Assert.Equal(1112m, (decimal)offered.LifetimeCostPrice);
        Assert.Equal(2, ((PriceCorrectionListWindow)window.GetPaneClient(2)).ListView.ItemCount);
        Assert.Equal(2, ((LifeTimeCostListWindow)window.GetPaneClient(3)).ListView.ItemCount);
    }

    [Fact]
    public void A_tender_articles_offers_come_cheapest_first_with_their_weighted_evaluation()
    {
        Sql("INSERT INTO tender_article_evaluation_matrix_criteria (tender_id, article_id, criteria, weight) VALUES (2921, 2921, 'Price', 0.6), (2921, 2921, 'Quality', 0.4)");
        Sql("INSERT INTO evaluation_matrix (offered_article, article_id, tender_id, criteria, value) VALUES (2921, 2921, 2921, 'Price', 2), (2921, 2921, 2921, 'Quality', 9), (2922, 2921, 2921, 'Price', 8), (2922, 2921, 2921, 'Quality', 5)");
        var tender = new Tender(2921, "Office chairs", 0, project, "29.1-1");
        var article = new TenderArticle(project, 2921, tender, false);

        var offers = article.OfferedArticles.Select(o => (OfferedArticle)XSharp.__Usual.ToObject(o)).ToList();
        article._LoadEvaluationMatrixValues(new XSharp.__Array(offers.Select(o => new XSharp.__Usual(o)).ToArray()));

        Assert.Equal(new[] { 2922, 2921 }, offers.Select(o => o.ID));
        Assert.Equal(new[] { 6.8m, 4.8m }, offers.Select(o => (decimal)o.EvaluationSum));
        Assert.Equal(9m, (decimal)offers[1].GetEvaluationMatrixValue("Quality"));
    }

    [Fact]
    public void Alternatives_to_an_offered_article_are_numbered_from_one()
    {
        ((AppData)project.AppData).SetDatabasePreferenceValue("default-currency", "Q29");
        ((AppData)project.AppData).SetDatabasePreferenceValue("default-alternative-prefix", "A");
        try
        {
            var article = new TenderArticle(project, 2921, new Tender(2921, "Office chairs", 0, project, "29.1-1"), false);
            var offered = (OfferedArticle)XSharp.__Usual.ToObject(article.OfferedArticles[0]);

            Assert.Equal("A1", offered.AddAlternative().AlternativeToNo);
            Assert.Equal("A2", offered.AddAlternative().AlternativeToNo);
        }
        finally
        {
            Sql("DELETE FROM preferences WHERE name IN ('default-currency', 'default-alternative-prefix')");
        }
    }

    /// <summary>The executer as the client runs it: a failed statement is shown to the user and its query reports failure.</summary>
    private sealed class ShownErrorsExecuter(NpgsqlTestExecuter inner) : ISqlExecuter
    {
        public ISqlServerInfo GetServerInfo() => inner.GetServerInfo();
        public object ExecuteScalar(string command, IParamDictionary parameters) => inner.ExecuteScalar(command, parameters);
        public bool ExecuteToReader(string command, System.Action<System.Data.Common.DbDataReader> readAction, IParamDictionary parameters) => inner.ExecuteToReader(command, readAction, parameters);
        public bool ExecuteNonQuery(string command, IParamDictionary parameters) => inner.ExecuteNonQuery(command, parameters);
        public ISqlTransaction BeginTransaction() => inner.BeginTransaction();
        public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters)
        {
            try { return inner.ExecuteQuery(command, parameters); }
            catch (PostgresException exception) { return new SqlTableResult(exception); }
        }
    }

    /// <summary>A price correction whose insert failed (its offered article was not stored yet) is inserted on the next save.</summary>
    [Fact]
    public void A_price_correction_whose_insert_failed_is_inserted_on_the_next_save()
    {
        var shown = new ShownErrorsExecuter(executer);
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(shown);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = shown;
        var offered = new OfferedArticle(2923, project, null, null);
        var correction = offered.AddPriceCorrection();
        correction.Comment = "Freight";
        Assert.False(correction.Save());
        Sql("INSERT INTO offered_article (offered_article_id, tender_id, article_id, supplier_id, price) VALUES (2923, 2921, 2921, 2921, 100)");

        Assert.True(correction.Save());
        Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM price_correction WHERE offered_article_id = 2923", new ParamDictionary()));
    }

    /// <summary>An announced tender is locked and lists the announcement.</summary>
    [Fact]
    public void An_announced_tender_is_locked_and_lists_its_announcement()
    {
        var tender = new Tender(2921, "Office chairs", 0, project, "29.1-1");
        Assert.True(tender.Load(null));
        var announcement = new TenderAnnouncement(0, 2921, project, tender) { Announcer = "Doffin", Reference = "2026-17" };

        Assert.True(announcement.Save());

        var read = new Tender(2921, "Office chairs", 0, project, "29.1-1");
        Assert.True(read.Load(null));
        Assert.True(read.Locked);
        Assert.Equal("Office chairs", read.Name);
        Assert.Equal("2026-17", ((TenderAnnouncement)XSharp.__Usual.ToObject(Assert.Single(read.Announcements))).Reference);
    }
}
