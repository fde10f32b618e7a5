using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using PurchaseViewWindow = Torvoza.Galtenix.PurchaseViewWindow;
using User = Domain.User;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// A room's chair moved to a tender, agreed with the supplier and ordered: the tender, the
/// agreement and the order of the purchase tree each hold the article with the quantity
/// that stage holds, and the room's purchase summary shows every stage; the tender's
/// announcement page, its cost page, the agreement's cost page, the offer's detail page and
/// the tender group's statistics.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class PurchaseTabArticleTests
{
    private sealed class OpenPurchaseViewWindow : PurchaseViewWindow
    {
        public OpenPurchaseViewWindow(Project project) : base(System.IntPtr.Zero, project)
        {
        }

        public PurchaseTreeWindow Tree => oPurchaseTreeWindow;
    }

    private static XSharp.__Symbol Symbol(string name) => XSharp.RT.Functions.String2Symbol(name);

    private static List<string> FirstRow(VO.ListView list, int row = 1)
    {
        var item = list.GetItemAttributes(row);
        return Enumerable.Range(1, list.ColumnCount)
            .Select(n => item.GetText(((VO.ListViewColumn)XSharp.__Usual.ToObject(list.GetColumn(n))).NameSym)).ToList();
    }

    private sealed class Fixture : System.IDisposable
    {
        public readonly NpgsqlTestExecuter Executer = new(TestDatabase.Open());
        private readonly IKernel? kernel = Container.NinjectInstance;
        public readonly OpenPurchaseViewWindow Window;
        public readonly Project Project;

        public Fixture()
        {
            if (kernel != null)
                kernel.Rebind<ISqlExecuter>().ToConstant(Executer);
            else
                VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = Executer;
            try
            {
                Sql("INSERT INTO article_tender_structure (level_id, parent, no, name, type) VALUES (2931, NULL, '29', 'Furniture', 'T'), (2932, 2931, '3', 'Chairs', 'S')");
                Sql("INSERT INTO tender (tender_id, tender_structure_id, project_id, name, tender_no) VALUES (2931, 2932, '1', 'Office chairs', '29.3-1')");
                Sql("INSERT INTO supplier (supplier_id, name) VALUES (2931, 'Seating Ltd')");
                Sql("INSERT INTO article (article_id, article_func_no, name, tender_id, price) VALUES (2931, '29.31', 'Chair', 2932, 50)");
                Sql("INSERT INTO room_function_structure (id, project_id, no, name) VALUES (2931, '1', '29', 'Floor')");
                Sql("INSERT INTO room (id, level, room_func_no, name) VALUES (2931, 2931, '29.001', 'Office')");
                Sql("INSERT INTO occurrence (occurrence_id, article_id, room_id, quantity) VALUES (2931, 2931, 2931, 4)");
                Sql("INSERT INTO tender_article (tender_id, article_id, name) VALUES (2931, 2931, 'Office chair')");
                Sql("INSERT INTO offer (tender_id, supplier_id) VALUES (2931, 2931)");
                Sql("INSERT INTO offered_article (offered_article_id, tender_id, article_id, supplier_id, price, article_no, article_name) VALUES (2931, 2931, 2931, 2931, 40, 'S-1', 'Seat')");
                Sql("INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (2931, 2931, 2931, 'Chair deal', 'A-1')");
                Sql("INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name) VALUES (2931, 2931, 2931, 'O-1', 'First chairs')");
                Sql("SELECT move_to_tender(2931, 2931, 2931, 3, 0, 2931, NULL)");
                Sql("INSERT INTO agreement_occurrence (occurrence_id, agreement_id, tender_id, quantity, quantity_option, room_id, offered_article_id) SELECT occurrence_id, 2931, 2931, 2, 0, 2931, 2931 FROM purchase_occurrence WHERE quantity_id = 2931");
                Sql("INSERT INTO order_occurrence (occurrence_id, order_id, agreement_id, tender_id, quantity, room_id) SELECT occurrence_id, 2931, 2931, 2931, 1, 2931 FROM purchase_occurrence WHERE quantity_id = 2931");
                var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { TenderRights = PermissionLevel.Write };
                Project = new Project("", "1", "Project", new RegistrylessAppData(Executer, user), () => Executer);
                ((AppData)Project.AppData).InitActions(); // as the client's start fills the menu action table
                Project.WindowCacheProvider = new NoWindowCaches();
                Window = new OpenPurchaseViewWindow(Project);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public T Item<T>(string node) => (T)XSharp.__Usual.ToObject(Window.Tree.TreeView.GetItemAttributes(Symbol(node)).Value);

        private void Sql(string sql) => Executer.ExecuteNonQuery(sql, new ParamDictionary());

        public void Dispose()
        {
            Sql("DELETE FROM tender_order WHERE tender_id = 2931");
            Sql("DELETE FROM agreement WHERE agreement_id = 2931");
            Sql("DELETE FROM offered_article WHERE tender_id = 2931");
            Sql("DELETE FROM tender WHERE tender_id = 2931");
            Sql("DELETE FROM supplier WHERE supplier_id = 2931");
            Sql("DELETE FROM occurrence WHERE room_id = 2931");
            Sql("DELETE FROM room WHERE id = 2931");
            Sql("DELETE FROM room_function_structure WHERE id = 2931");
            Sql("DELETE FROM article WHERE article_id = 2931");
            Sql("DELETE FROM article_tender_structure WHERE level_id IN (2932, 2931)");
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
            Executer.Dispose();
        }
    }

    /// <summary>The tender's tab window, made as the view makes it, lists the tendered article on its article page.</summary>
    [Fact]
    public void The_tenders_tab_lists_its_article_with_the_tendered_quantity()
    {
        using var fixture = new Fixture();
        var tender = fixture.Item<Tender>("Tender2931");
        var tab = new TenderTabWindow(fixture.Window, fixture.Project);

        Assert.True(tab.Load(tender, true));

        var articles = (PurchaseOccurrenceSplitWindow)XSharp.__Usual.ToObject(tab.TabControl.GetTabPage(1));
        var list = (TenderAOWin)articles.GetPaneClient(1);

        Assert.Equal(1, list.ListView.ItemCount);
        var row = FirstRow(list.ListView);
        Assert.Contains("29.31", row);
        Assert.Contains("3", row);
    }

    /// <summary>
    /// The agreement's and the order's articles (what their tab windows' article pages list; those
    /// windows' context menus need Windows) hold the offered article with the quantity agreed or ordered.
    /// </summary>
    [Theory]
    [InlineData("Agreement2931", 2)]
    [InlineData("ORDER2931", 1)]
    public void An_agreements_and_an_orders_articles_hold_the_offered_article_with_its_quantity(string node, int quantity)
    {
        using var fixture = new Fixture();
        var item = fixture.Item<LevelItem>(node);

        var occurrence = (PurchaseOccurrenceAccumulated)XSharp.__Usual.ToObject(Assert.Single(item.Occurrences));

        Assert.Equal(quantity, occurrence.Quantity);
        Assert.Equal(2931, ((OfferedArticle)XSharp.RT.Functions.IVarGet(occurrence, "OfferedArticle")).ID);
    }

    /// <summary>
    /// The agreement's aggregated individuals list shows the offered article's name, budget group and responsibility
    /// each under its header.
    /// </summary>
    [Fact]
    public void The_agreements_aggregated_individuals_show_the_name_budget_group_and_responsibility_under_their_headers()
    {
        using var fixture = new Fixture();
        fixture.Executer.ExecuteNonQuery("INSERT INTO budget_group (no) VALUES ('B2931'); INSERT INTO responsibility (code) VALUES ('R2931'); " +
            "UPDATE article SET budget_group = 'B2931', responsibility = 'R2931' WHERE article_id = 2931", new ParamDictionary());
        try
        {
            var list = new galteNix.AgreementAggregatedIndividualWindow(new XSharp.__Usual(fixture.Window), new XSharp.__Usual(fixture.Project), null!);

            Assert.True(list.Load(fixture.Item<Agreement>("Agreement2931"), true));

            var headers = Enumerable.Range(1, list.ListView.ColumnCount).Select(n => ((VO.ListViewColumn)XSharp.__Usual.ToObject(list.ListView.GetColumn(n))).Caption).ToList();
            var row = FirstRow(list.ListView);
            string Under(string header) => row[headers.IndexOf(global::Languages.Language.GetLang(header) + ":")].Trim();
            Assert.Equal(("Seat", "B2931", "R2931"), (Under("LANG_SUPPLIERS_MODEL_NAME"), Under("LANG_BUDGETGROUP"), Under("LANG_RESPONSIBILITY")));
        }
        finally
        {
            fixture.Executer.ExecuteNonQuery("UPDATE article SET budget_group = NULL, responsibility = NULL WHERE article_id = 2931; " +
                "DELETE FROM budget_group WHERE no = 'B2931'; DELETE FROM responsibility WHERE code = 'R2931'", new ParamDictionary());
        }
    }

    /// <summary>A consignation that receives 0 of the agreement's or the order's article leaves the article's status as it was.</summary>
    [Theory]
    [InlineData("Agreement2931")]
    [InlineData("ORDER2931")]
    public void A_receipt_of_0_leaves_an_agreements_and_an_orders_article_status_as_it_was(string node)
    {
        using var fixture = new Fixture();
        int Status() => ((PurchaseOccurrenceAccumulated)XSharp.__Usual.ToObject(Assert.Single(fixture.Item<LevelItem>(node).Occurrences))).StatusIndex;
        var before = Status();
        fixture.Executer.ExecuteNonQuery("INSERT INTO consignation_equipment (occurrence_id, quantity) SELECT occurrence_id, 0 FROM purchase_occurrence WHERE quantity_id = 2931", new ParamDictionary());
        try
        {
            Assert.Equal(before, Status());
        }
        finally
        {
            fixture.Executer.ExecuteNonQuery("DELETE FROM consignation_equipment WHERE occurrence_id IN (SELECT occurrence_id FROM purchase_occurrence WHERE quantity_id = 2931)", new ParamDictionary());
        }
    }

    /// <summary>
    /// A tender group's statistics page (TenderGroupStatisticsWindow, as the group's tab window makes it) counts the
    /// group's chair once each as an article, tendered, offered and agreed.
    /// </summary>
    [Fact]
    public void The_tender_groups_statistics_page_counts_the_article_at_each_stage()
    {
        using var fixture = new Fixture();
        var tab = new TenderSubGroupTabWindow(fixture.Window, fixture.Project);
        Assert.True(tab.TabControl.SelectTab(Symbol("TENDERGROUPSTATISTICSWINDOW")));

        Assert.True(tab.Load(fixture.Item<TenderGroup>("TenderGroup2932"), true));

        var page = (TenderGroupStatisticsWindow)XSharp.__Usual.ToObject(tab.TabControl.CurrentPage);
        Assert.Equal(1, page.ListView.ItemCount);
        Assert.Equal(new[] { "1", "1", "1", "1" }, FirstRow(page.ListView).Skip(2).Take(4).Select(t => t.Trim()));
    }

    /// <summary>
    /// A value typed on a dynamic tab of the tender group's, the tender's and the offer's tab windows is
    /// saved for the item in its value table.
    /// </summary>
    [Theory]
    [InlineData(typeof(TenderSubGroupTabWindow), "TenderGroup2932", "tendergroup", "tender_group_data")]
    [InlineData(typeof(TenderTabWindow), "Tender2931", "tender", "tender_data")]
    [InlineData(typeof(OfferTabWindow), "Offer2931Supplier2931", "offer", "offer_data")]
    public void A_value_typed_on_a_dynamic_tab_is_saved_for_the_item(System.Type tabWindowType, string node, string placement, string table)
    {
        using var fixture = new Fixture();
        var cache = new Domain.DynGui.WindowCache("Tender", true);
        var flag = cache.CreateFlag();
        (flag.FlagNo, flag.Label, flag.Placement, flag.Enabled) = ("2931", "Notes", placement, true);
        var group = flag.CreateGroup();
        group.GroupNo = "1";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "1";
        var field = element.CreateField();
        (field.FieldNo, field.Label, field.Type) = ("1", "Note", Infrastructure.FieldDataType.Text);
        fixture.Executer.ExecuteNonQuery("INSERT INTO purchase_flag (flag_no, placement) VALUES ('2931', @p); INSERT INTO purchase_group (flag_no, group_no) VALUES ('2931', '1'); " +
            "INSERT INTO purchase_group_element (flag_no, group_no, group_element_no) VALUES ('2931', '1', '1'); INSERT INTO purchase_field (flag_no, group_no, group_element_no, field_no) VALUES ('2931', '1', '1', '1')",
            new ParamDictionary { { "p", placement } });
        try
        {
            fixture.Project.WindowCacheProvider = new NoWindowCaches { TenderWindowCache = cache };
            var tab = (PurchaseTabWindow)System.Activator.CreateInstance(tabWindowType, fixture.Window, fixture.Project)!;
            Assert.True(tab.TabControl.SelectTab(Symbol("DynTab_2931")));
            Assert.True(tab.Load(fixture.Item<DBItem>(node), true));

            var page = (VO.Window)XSharp.__Usual.ToObject(tab.TabControl.CurrentPage);
            page.GetAllChildren().Select(u => XSharp.__Usual.ToObject(u)).OfType<VO.SingleLineEdit>().Single().TextValue = "Checked";
            Assert.True(tab.Save());

            Assert.Equal("Checked", fixture.Executer.ExecuteScalar($"SELECT text_data FROM {table} WHERE flag_no = '2931'", new ParamDictionary()));
        }
        finally
        {
            fixture.Executer.ExecuteNonQuery($"DELETE FROM {table} WHERE flag_no = '2931'; DELETE FROM purchase_flag WHERE flag_no = '2931'", new ParamDictionary());
        }
    }

    /// <summary>
    /// The room's purchase summary (the window the purchase lists' rooms open) shows the chair moved to the tender
    /// with what each stage holds of it, ordered and not yet received, and the room's planned table not yet tendered.
    /// </summary>
    [Fact]
    public void The_rooms_purchase_summary_shows_each_stage_and_only_received_orders_as_delivered()
    {
        using var fixture = new Fixture();
        fixture.Executer.ExecuteNonQuery("INSERT INTO occurrence (occurrence_id, article_id, room_id, quantity) VALUES (2932, 2931, 2931, 2)", new ParamDictionary());
        var room = new Room(2931, fixture.Project);

        var rows = ((XSharp.__Array)room.PurhcaseSummaryOccurrence()).Select(o => (PurchaseSummaryOccurrence)XSharp.__Usual.ToObject(o)).ToList();

        Assert.Equal(2, rows.Count);
        var bought = Assert.Single(rows, r => r.OrderedQuantity != "");
        Assert.Equal(("3", "2", "1"), (bought.TenderQuantity, bought.AgreedQuantity, bought.OrderedQuantity));
        Assert.Equal(5, bought.StatusIndex);
        var planned = Assert.Single(rows, r => r != bought);
        Assert.Equal("2", planned.PlannedQuantityNet);
        Assert.Equal(99, planned.StatusIndex);
    }

    /// <summary>The room's purchase summary gives the ordered chair no addition-order quantity when its addition order placed it in another room.</summary>
    [Fact]
    public void The_rooms_purchase_summary_leaves_out_an_addition_order_placed_in_another_room()
    {
        using var fixture = new Fixture();
        fixture.Executer.ExecuteNonQuery("INSERT INTO addition_order_occurrence (occurrence_id, order_id, agreement_id, tender_id, quantity, room_id) "
            + "SELECT occurrence_id, 2931, 2931, 2931, 5, 2933 FROM purchase_occurrence WHERE quantity_id = 2931", new ParamDictionary());

        var rows = ((XSharp.__Array)new Room(2931, fixture.Project).PurhcaseSummaryOccurrence()).Select(o => (PurchaseSummaryOccurrence)XSharp.__Usual.ToObject(o));

        Assert.Equal("", Assert.Single(rows, r => r.OrderedQuantity != "").AdditionOrderedQuantity);
    }

    /// <summary>
    /// The tender's announcement page (TENDERANNOUNCMENTWINDOW) lists its announcement above the suppliers
    /// with an offer, each with the offer's contact person.
    /// </summary>
    [Fact]
    public void The_tenders_announcement_page_lists_the_announcement_and_the_offering_supplier_with_its_contact()
    {
        using var fixture = new Fixture();
        fixture.Executer.ExecuteNonQuery("INSERT INTO supplier_contact (id, supplier_id, first_name, last_name) VALUES (2931, 2931, 'Kari', 'Nordmann')", new ParamDictionary());
        fixture.Executer.ExecuteNonQuery("UPDATE offer SET supplier_contact_id = 2931 WHERE tender_id = 2931", new ParamDictionary());
        fixture.Executer.ExecuteNonQuery("INSERT INTO tender_announcement (announcement_id, tender_id, announcer, reference) VALUES (2931, 2931, 'Doffin', '2026-31')", new ParamDictionary());
        var tab = new TenderTabWindow(fixture.Window, fixture.Project);

        var page = (TenderAnnouncmentWindow)XSharp.__Usual.ToObject(tab.TabControl.GetTabPage(2));
        Assert.True(page.Load(fixture.Item<Tender>("Tender2931"), true));

        var announcements = (TenderAnnouncmentListWindow)page.GetPaneClient(1);
        Assert.Contains("2026-31", FirstRow(announcements.ListView));
        var sentTo = FirstRow(((SupplierTenderContactsListWindow)page.GetPaneClient(2)).ListView);
        Assert.Equal(("Seating Ltd", "Kari Nordmann"), (sentTo[0], sentTo[6]));

        // The tender writer double-clicks the announcement: its properties open.
        var opened = false;
        VO.DialogWindow.Answer = _ => opened = true;
        try
        {
            Assert.True((bool)announcements.ListView.SelectItem(1));
            announcements.ListViewMouseButtonDoubleClick(new VO.ListViewMouseEvent { Control = announcements.ListView });
        }
        finally
        {
            VO.DialogWindow.Answer = null;
        }
        Assert.True(opened);

        // Loaded again by force, the page lists an announcement made since.
        fixture.Executer.ExecuteNonQuery("INSERT INTO tender_announcement (announcement_id, tender_id, announcer, reference) VALUES (2932, 2931, 'TED', '2026-32')", new ParamDictionary());
        Assert.True(page.Load(fixture.Item<Tender>("Tender2931"), true));
        Assert.Equal(2, announcements.ListView.ItemCount);
    }

    /// <summary>
    /// The offer's detail page (OFFERDETAILWINDOW) offers a blank and its supplier's contacts; the contact
    /// chosen is saved as the offer's, the blank clears it.
    /// </summary>
    [Fact]
    public void The_offers_detail_page_offers_the_suppliers_contacts_and_saves_the_one_chosen()
    {
        using var fixture = new Fixture();
        fixture.Executer.ExecuteNonQuery("INSERT INTO supplier_contact (id, supplier_id, first_name, last_name) VALUES (2931, 2931, 'Kari', 'Nordmann'), (2932, 2931, 'Ola', 'Hansen')", new ParamDictionary());
        var tab = new OfferTabWindow(fixture.Window, fixture.Project);
        var page = (OfferDetailWindow)XSharp.__Usual.ToObject(tab.TabControl.GetTabPage(1));
        var combo = page.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).OfType<VO.ComboBox>().Single();

        Assert.True(page.Load(fixture.Item<Offer>("Offer2931Supplier2931"), true));
        Assert.Equal(3, combo.ItemCount);
        combo.Value = 2932;
        page.ListBoxSelect(new VO.ControlEvent(combo));
        Assert.True(page.Save());
        Assert.Equal(2932, fixture.Executer.ExecuteScalar("SELECT supplier_contact_id FROM offer WHERE tender_id = 2931", new ParamDictionary()));

        Assert.True(page.Load(fixture.Item<Offer>("Offer2931Supplier2931"), true));
        Assert.Equal(2932, (int)combo.Value);
        combo.Value = XSharp.__Usual._NIL;
        page.ListBoxSelect(new VO.ControlEvent(combo));
        Assert.True(page.Save());
        Assert.Null(fixture.Executer.ExecuteScalar("SELECT supplier_contact_id FROM offer WHERE tender_id = 2931", new ParamDictionary()));
    }

    /// <summary>
    /// The tender's cost page (COSTSUMWINDOW): the budget's sum follows the buy and option values as
    /// they are typed, and saving stores the budget on the tender.
    /// </summary>
    [Fact]
    public void The_tenders_cost_page_sums_the_budget_as_typed_and_saves_it()
    {
        using var fixture = new Fixture();
        var tab = new TenderTabWindow(fixture.Window, fixture.Project);
        var page = (Torvoza.Galtenix.CostSumWindow)XSharp.__Usual.ToObject(tab.TabControl.GetTabPage(3));
        Assert.True(page.Load(fixture.Item<Tender>("Tender2931"), true));
        var edits = page.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).OfType<VO.SingleLineEdit>().ToList();

        edits[0].Value = 1000;
        edits[1].Value = 250;
        page.Save();

        Assert.Equal(1250, (int)edits[2].Value);
        Assert.Equal((1000m, 250m), ((decimal)fixture.Executer.ExecuteScalar("SELECT budget_price FROM tender WHERE tender_id = 2931", new ParamDictionary()),
            (decimal)fixture.Executer.ExecuteScalar("SELECT budget_price_option FROM tender WHERE tender_id = 2931", new ParamDictionary())));
    }

    /// <summary>
    /// The agreement's cost page (AGREEMENTCOSTSUMWINDOW, made as AgreementTabWindow makes it): its sum follows the buy and option sums as typed, and saving stores them on the agreement.
    /// </summary>
    [Fact]
    public void The_agreements_cost_page_sums_as_typed_and_saves_the_sums()
    {
        using var fixture = new Fixture();
        var page = new AgreementCostSumWindow(fixture.Window, fixture.Project);
        Assert.True(page.Load(fixture.Item<Agreement>("Agreement2931"), true));
        var edits = page.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).OfType<VO.SingleLineEdit>().ToList();

        edits[0].Value = 800;
        edits[1].Value = 120;
        page.Save();

        Assert.Equal(920, (int)edits[2].Value);
        Assert.Equal((800m, 120m), ((decimal)fixture.Executer.ExecuteScalar("SELECT sum_purchase FROM agreement WHERE agreement_id = 2931", new ParamDictionary()),
            (decimal)fixture.Executer.ExecuteScalar("SELECT sum_option FROM agreement WHERE agreement_id = 2931", new ParamDictionary())));
    }

    /// <summary>The log of a room's agreed chair (PurchaseOccurrenceInRoomWindow.ShowLog) holds that purchase occurrence's entries only.</summary>
    [Fact]
    public void A_purchase_occurrences_log_holds_only_its_entries()
    {
        using var fixture = new Fixture();
        var agreed = (PurchaseOccurrenceAccumulated)XSharp.__Usual.ToObject(Assert.Single(fixture.Item<Agreement>("Agreement2931").Occurrences));
        var offered = (OfferedArticle)XSharp.RT.Functions.IVarGet(agreed, "OfferedArticle");
        var occurrence = (PurchaseOccurrence)XSharp.__Usual.ToObject(Assert.Single(offered.AgreementOccurrences(2931)));
        var ids = new ParamDictionary { { "own", occurrence.OccurrenceId }, { "other", occurrence.OccurrenceId + 100000 } };
        try
        {
            fixture.Executer.ExecuteNonQuery("INSERT INTO purchase_occurrence_log (occurrence_id, username, field, new_value) VALUES (@own, 'ann', 'quantity', '2'), (@other, 'bob', 'quantity', '9')", ids);

            var records = LogViewWindowItem.ReadLogRecords(LogViewWindowItem.BuildLogs(fixture.Project, "ENUM_LOG_VIEW_TYPE_PURCHASE_OCCURRENCE"), new SearchViewWindowResult(0, fixture.Project), occurrence);

            var entry = (LogRecordSimple)XSharp.__Usual.ToObject(Assert.Single(records));
            Assert.Equal(("ann", "2"), (entry.User, entry.NewValue));
        }
        finally
        {
            fixture.Executer.ExecuteNonQuery("DELETE FROM purchase_occurrence_log WHERE occurrence_id IN (@own, @other)", ids);
        }
    }

    /// <summary>
    /// The order's room pane (OrderOccurrenceSplitWindow: OfferedArticle.OrderOccurrences) gives the ordered chair's room
    /// with the quantity ordered and agreed, ordered until a consignation receives it all.
    /// </summary>
    [Fact]
    public void An_orders_room_occurrence_is_ordered_until_its_consignation_receives_it()
    {
        using var fixture = new Fixture();
        var order = fixture.Item<Order>("ORDER2931");
        var ordered = (PurchaseOccurrenceAccumulated)XSharp.__Usual.ToObject(Assert.Single(order.Occurrences));
        var offered = (OfferedArticle)XSharp.RT.Functions.IVarGet(ordered, "OfferedArticle");
        OrderOccurrence Room() => (OrderOccurrence)XSharp.__Usual.ToObject(Assert.Single(offered.OrderOccurrences(2931, 2931)));

        var room = Room();
        Assert.Equal(("29.001", 1, 2, 5), (room.Room.RoomFunctionNumber, room.Quantity, room.QuantityInAgreement, room.StatusIndex));
        fixture.Executer.ExecuteNonQuery("INSERT INTO consignation_equipment (occurrence_id, quantity) SELECT occurrence_id, 1 FROM purchase_occurrence WHERE quantity_id = 2931", new ParamDictionary());
        try
        {
            Assert.Equal((1, 10), (Room().QuantityInConsignation, Room().StatusIndex));
        }
        finally
        {
            fixture.Executer.ExecuteNonQuery("DELETE FROM consignation_equipment WHERE occurrence_id IN (SELECT occurrence_id FROM purchase_occurrence WHERE quantity_id = 2931)", new ParamDictionary());
        }
    }

    /// <summary>
    /// In the purchase view as the client opens it (StartPurchaseViewWindow), the tender or
    /// order chosen in the purchase tree shows its tab window, and the article chosen on its article page fills the
    /// placements pane with its room.
    /// </summary>
    [Theory]
    [InlineData(typeof(TenderTabWindow), "Tender2931")]
    [InlineData(typeof(OrderTabWindow), "ORDER2931")]
    public void The_article_chosen_on_a_tenders_and_an_orders_article_page_fills_its_placements(System.Type tabWindowType, string node)
    {
        using var fixture = new Fixture();
        ProjectBase.CurrentInstance = fixture.Project;
        try
        {
            var placements = ((DBRecordListWindow)ChooseArticle(tabWindowType, node).GetPaneClient(2)).ListView;

            Assert.Equal(1, placements.ItemCount);
            Assert.Equal("29.001", FirstRow(placements)[0]);
        }
        finally
        {
            ProjectBase.CurrentInstance = null;
        }
    }

    /// <summary>
    /// The purchase view opened by StartPurchaseViewWindow, the node chosen in its purchase tree and the first article on
    /// its tab window's article page: the page, whose placements pane (2) shows the article's placements.
    /// </summary>
    private static PurchaseOccurrenceSplitWindow ChooseArticle(System.Type tabWindowType, string node)
    {
        StartPurchaseViewWindow.Start(System.IntPtr.Zero);
        var view = StartPurchaseViewWindow.oWin;
        Assert.True(((PurchaseTreeWindow)view.GetPaneClient(1)).TreeView.SelectItem(Symbol(node)));

        var tab = (PurchaseTabWindow)view.GetPaneClient(2);
        Assert.IsType(tabWindowType, tab);
        var split = (PurchaseOccurrenceSplitWindow)XSharp.__Usual.ToObject(tab.TabControl.GetTabPage(1));
        Assert.True((bool)((DBRecordListWindow)split.GetPaneClient(1)).ListView.SelectItem(1));
        return split;
    }

    /// <summary>
    /// The order's article page's Add (1205) offers the agreement's chair not yet ordered, in its three rooms; the
    /// owner filter leaves the tenant's two, the room the user leaves out in the dialog's rooms pane stays unordered, the
    /// other is ordered on OK.
    /// </summary>
    [Fact]
    public void An_agreements_article_added_to_an_order_is_ordered_in_the_rooms_left_in_only()
    {
        using var fixture = new Fixture();
        var rooms = new ParamDictionary { { "in", 2932 }, { "out", 2933 }, { "other", 2934 }, { "owner", "Tenant 2931" } };
        fixture.Executer.ExecuteNonQuery("INSERT INTO article_room_owner (name) VALUES (@owner); " +
            "INSERT INTO room (id, level, room_func_no, name) VALUES (@in, 2931, '29.002', 'Office 2'), (@out, 2931, '29.003', 'Office 3'), (@other, 2931, '29.004', 'Office 4'); " +
            "WITH po AS (INSERT INTO purchase_occurrence (article_id, room_id, article_tender_id) VALUES (2931, @in, 2931), (2931, @out, 2931), (2931, @other, 2931) RETURNING occurrence_id, room_id) " +
            "INSERT INTO agreement_occurrence (occurrence_id, agreement_id, tender_id, quantity, quantity_option, room_id, offered_article_id, owner) " +
            "SELECT occurrence_id, 2931, 2931, 1, 0, room_id, 2931, CASE WHEN room_id = @other THEN NULL ELSE @owner END FROM po", rooms);
        ProjectBase.CurrentInstance = fixture.Project;
        try
        {
            var articles = (DBRecordListWindow)ChooseArticle(typeof(OrderTabWindow), "ORDER2931").GetPaneClient(1);
            VO.DialogWindow.Answer = dialog =>
            {
                if (dialog is not OrderChooseOccurrencsDialog)
                    return; // the adding's progress
                DBRecordListWindow Pane(string field) => (DBRecordListWindow)typeof(OrderChooseOccurrencsDialog)
                    .GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(dialog)!;
                var owner = dialog.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).OfType<VO.ComboBox>().Single();
                owner.Value = "Tenant 2931"; // the user chooses the owner: the choice, then the dialog's ListBoxSelect
                dialog.ListBoxSelect(new VO.ControlEvent(owner));
                Assert.True((bool)Pane("oArticleWin").ListView.SelectItem(1)); // the chair, then its rooms
                var list = Pane("oOccurrenceWin").ListView;
                Assert.Equal(new[] { "29.002", "29.003" }, Enumerable.Range(1, list.ItemCount).Select(n => FirstRow(list, n)[0].Trim()).OrderBy(t => t));
                var room = list.GetItemAttributes(Enumerable.Range(1, list.ItemCount).Single(n => FirstRow(list, n)[0].Trim() == "29.003"));
                (room.Checked, room.Selected) = (false, true); // the user clicks the room's tick off
                list.SetItemAttributes(room);
                dialog.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).OfType<VO.PushButton>().Single(b => b.NameSym.ToString() == "OK").Click();
            };

            Choose(articles, 1205);
        }
        finally
        {
            VO.DialogWindow.Answer = null;
            ProjectBase.CurrentInstance = null;
            fixture.Executer.ExecuteNonQuery("DELETE FROM room WHERE id IN (@in, @out, @other); DELETE FROM article_room_owner WHERE name = @owner", rooms);
        }

        Assert.Equal("2931 2932", fixture.Executer.ExecuteScalar("SELECT string_agg(room_id::text, ' ' ORDER BY room_id) FROM order_occurrence WHERE order_id = 2931", new ParamDictionary()));
    }

    /// <summary>
    /// An order placement's log (1142), chosen from the placements pane's context menu, shows its entries;
    /// its Delete (1151) takes the placement out of the order.
    /// </summary>
    [Fact]
    public void An_orders_placements_log_and_delete_work_from_its_context_menu()
    {
        using var fixture = new Fixture();
        var level = new ParamDictionary { { "level", "Building" } };
        fixture.Executer.ExecuteNonQuery("INSERT INTO room_function_structure_name (project_id, no, name) VALUES ('1', 1, @level); " +
            "INSERT INTO purchase_occurrence_log (occurrence_id, username, field, new_value) SELECT occurrence_id, 'ann', 'quantity', '1' FROM order_occurrence WHERE order_id = 2931", level);
        GALTENIX.WpfAppController.InitLegacyManagers(fixture.Project); // the log asks the room manager for the level names
        fixture.Project.User.TenderRights = PermissionLevel.FullAccess; // the placements' menu is for full access
        ProjectBase.CurrentInstance = fixture.Project;
        var rows = new List<string>();
        try
        {
            var placements = (DBRecordListWindow)ChooseArticle(typeof(OrderTabWindow), "ORDER2931").GetPaneClient(2);
            Assert.True((bool)placements.ListView.SelectItem(1));

            var log = Assert.Single(LegacyDialog.Open(() => Choose(placements, 1142), dialog =>
            {
                var list = (LogViewWindowItemList)typeof(LogViewWindowItem).GetField("oLogWin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(dialog)!;
                rows = Enumerable.Range(1, list.ListView.ItemCount).Select(n => string.Join(" ", new[] { "User", "What", "NewValue" }
                    .Select(c => list.ListView.GetItemAttributes(n).GetText(Symbol(c)).Trim()))).ToList();
            }));

            Assert.IsType<LogViewWindowItem>(log);
            Assert.Equal(new[] { "ann quantity 1" }, rows);

            Choose(placements, 1151); // the stand-in's question takes its default, Yes
            Assert.Equal(0L, fixture.Executer.ExecuteScalar("SELECT count(*) FROM order_occurrence WHERE order_id = 2931", new ParamDictionary()));
        }
        finally
        {
            ProjectBase.CurrentInstance = null;
            fixture.Executer.ExecuteNonQuery("DELETE FROM purchase_occurrence_log WHERE occurrence_id IN (SELECT occurrence_id FROM purchase_occurrence WHERE quantity_id = 2931); " +
                "DELETE FROM room_function_structure_name WHERE project_id = '1'", level);
        }
    }

    /// <summary>
    /// The order's placement double-clicked opens its edit dialog, which offers the project's owners; the quantity
    /// and owner given there are saved and its row shows them.
    /// </summary>
    [Fact]
    public void An_orders_placement_double_clicked_is_edited_and_its_row_shows_the_change()
    {
        using var fixture = new Fixture();
        var owner = new ParamDictionary { { "owner", "Tenant 2931" } };
        fixture.Executer.ExecuteNonQuery("INSERT INTO article_room_owner (name) VALUES (@owner)", owner);
        ProjectBase.CurrentInstance = fixture.Project;
        try
        {
            var placements = (DBRecordListWindow)ChooseArticle(typeof(OrderTabWindow), "ORDER2931").GetPaneClient(2);
            VO.DialogWindow.Answer = dialog => // the user gives 2 and the owner, then presses OK
            {
                var controls = dialog.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).ToList();
                controls.OfType<VO.SingleLineEdit>().First().Value = 2; // the quantity, above the owner
                controls.OfType<VO.ComboBox>().Single().Value = "Tenant 2931";
                controls.OfType<VO.PushButton>().Single(b => b.NameSym.ToString() == "OKBUTTON").Click();
            };

            Assert.True((bool)placements.ListView.SelectItem(1));
            placements.ListViewMouseButtonDoubleClick(new VO.ListViewMouseEvent { Control = placements.ListView });

            Assert.Equal("2 Tenant 2931", fixture.Executer.ExecuteScalar("SELECT quantity || ' ' || owner FROM order_occurrence WHERE order_id = 2931", new ParamDictionary()));
            var row = FirstRow(placements.ListView);
            Assert.Equal(("2", "Tenant 2931"), (row[3].Trim(), row[6].Trim()));
        }
        finally
        {
            VO.DialogWindow.Answer = null;
            ProjectBase.CurrentInstance = null;
            fixture.Executer.ExecuteNonQuery("DELETE FROM article_room_owner WHERE name = @owner; " +
                "DELETE FROM purchase_occurrence_log WHERE occurrence_id IN (SELECT occurrence_id FROM order_occurrence WHERE order_id = 2931)", owner);
        }
    }

    /// <summary>
    /// The tender's article page's Add (1204) opens the choice of the room occurrences its priorities take; a room's
    /// quantity and option swapped there by its context menu show swapped in its row, the other room's stay; the article
    /// ticked and OK moves both rooms to the tender as the rows show them.
    /// </summary>
    [Fact]
    public void A_rooms_quantity_and_option_swapped_in_the_tenders_choice_are_tendered_swapped()
    {
        using var fixture = new Fixture();
        var priority = new ParamDictionary { { "priority", "P2931" } };
        fixture.Executer.ExecuteNonQuery("INSERT INTO article_room_priority (priority) VALUES (@priority); INSERT INTO tender_priority (tender_id, priority, type) VALUES (2931, @priority, 'Q'); " +
            "INSERT INTO room (id, level, room_func_no, name) VALUES (2932, 2931, '29.002', 'Meeting'); " +
            "INSERT INTO occurrence (occurrence_id, article_id, room_id, quantity, priority) VALUES (2933, 2931, 2931, 6, @priority), (2934, 2931, 2932, 5, @priority)", priority);
        fixture.Project.User.TenderRights = PermissionLevel.FullAccess; // the swap is offered for full access
        ProjectBase.CurrentInstance = fixture.Project;
        var rows = new List<string>();
        try
        {
            var articles = (DBRecordListWindow)ChooseArticle(typeof(TenderTabWindow), "Tender2931").GetPaneClient(1);
            VO.DialogWindow.Answer = dialog =>
            {
                if (dialog is not TenderChooseOccurrencsDialog)
                    return; // the progress of the saves
                var choice = Pane(dialog, "oArticleWin");
                Assert.True((bool)choice.ListView.SelectItem(1)); // the article, then its first room
                var rooms = Pane(dialog, "oOccurrenceWin");
                Assert.True((bool)rooms.ListView.SelectItem(1));
                VO.Menu menu = ((global::ContextMenu)XSharp.__Usual.ToObject(rooms.ListView.ContextMenu)).Menu; // the pop-up's items
                rooms.MenuCommand(new VO.MenuCommandEvent(menu, menu.GetItemID("SWAPBUYOPTIONVALUES"), rooms));
                rows = Enumerable.Range(1, rooms.ListView.ItemCount).Select(n => rooms.ListView.GetItemAttributes(n))
                    .Select(r => r.GetText(Symbol("Quantity")).Trim() + " " + r.GetText(Symbol("QuantityOption")).Trim()).ToList();
                var article = choice.ListView.GetItemAttributes(1); // the user ticks the article
                article.Checked = true;
                choice.ListView.SetItemAttributes(article);
                Press(dialog, "OK");
            };

            Choose(articles, 1204);

            Assert.Equal(new[] { "0 6", "5 0" }, rows);
            Assert.Equal("29.001 0 6 | 29.002 5 0", fixture.Executer.ExecuteScalar("SELECT string_agg(r.room_func_no || ' ' || toc.quantity || ' ' || toc.quantity_option, ' | ' ORDER BY r.room_func_no) " +
                "FROM tender_occurrence toc JOIN purchase_occurrence po USING (occurrence_id) JOIN room r ON r.id = toc.room_id WHERE po.quantity_id IN (2933, 2934)", new ParamDictionary()));
        }
        finally
        {
            VO.DialogWindow.Answer = null;
            ProjectBase.CurrentInstance = null;
            fixture.Executer.ExecuteNonQuery("DELETE FROM tender_priority WHERE priority = @priority; DELETE FROM article_room_priority WHERE priority = @priority; " +
                "DELETE FROM occurrence WHERE room_id = 2932; DELETE FROM room WHERE id = 2932", priority);
        }
    }

    /// <summary>A context-menu command as VO hands it to the list window whose menu it is .</summary>
    private static void Choose(DBRecordListWindow list, int aid)
    {
        list.MenuCommand(new VO.MenuCommandEvent((VO.Menu)XSharp.__Usual.ToObject(list.ListView.ContextMenu), aid, list));
    }

    /// <summary>
    /// The offer's article page (OFFEREDARTICLELISTWINDOW, as OfferTabWindow makes it) lists the offer's articles.
    /// </summary>
    [Fact]
    public void The_offers_article_page_lists_its_offered_articles()
    {
        using var fixture = new Fixture();
        fixture.Executer.ExecuteNonQuery("INSERT INTO offered_article (offered_article_id, tender_id, article_id, supplier_id, price, article_no, article_name) VALUES (2932, 2931, 2931, 2931, 45, 'S-2', 'Stool')", new ParamDictionary());
        var page = (OfferedArticleListWindow)XSharp.__Usual.ToObject(new OfferTabWindow(fixture.Window, fixture.Project).TabControl.GetTabPage(2));

        Assert.True(page.Load(fixture.Item<Offer>("Offer2931Supplier2931"), true));

        Assert.Equal(new[] { "S-1", "S-2" }, Enumerable.Range(1, page.ListView.ItemCount).Select(n => FirstRow(page.ListView, n).Single(t => t.StartsWith("S-"))).OrderBy(t => t));
    }

    /// <summary>
    /// In the purchase view, the offer's article page's Import from Excel (1266) reads the .xlsx file chosen in
    /// the file dialog, laid out as the offer export writes it (from row 6: the article number in B, the supplier's
    /// columns G to M), and saves its rows as the offer's articles with their prices, a row without a number as an
    /// alternative to the article above it; the rows of an article the supplier offered already are alternatives to that offer.
    /// </summary>
    [Fact]
    public void An_offer_imported_from_an_excel_file_saves_its_offered_prices()
    {
        using var fixture = new Fixture();
        var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "offer-2931-" + System.Guid.NewGuid() + ".xlsx");
        WriteWorkbook(file, "Offer", 6,
            new object?[] { null, "29.32", "Office desk", null, 2.0, null, "D-1", "Desk Pro", "DP", "Maker", "Oak", 1200.5, "EUR" },
            new object?[] { null, null, null, null, null, null, "D-2", "Desk Lite", "DL", "Maker", "Birch", 990.0, "EUR" },
            // The chair the supplier offered already: its row and the row below become alternatives to that offer.
            new object?[] { null, "29.31", "Office chair", null, 3.0, null, "C-1", "Chair Pro", "CP", "Maker", "Oak", 80.0, "EUR" },
            new object?[] { null, null, null, null, null, null, "C-2", "Chair Lite", "CL", "Maker", "Birch", 60.0, "EUR" });
        fixture.Executer.ExecuteNonQuery("INSERT INTO article (article_id, article_func_no, name, tender_id) VALUES (2933, '29.32', 'Desk', 2932); " +
            "INSERT INTO tender_article (tender_id, article_id, name) VALUES (2931, 2933, 'Office desk')", new ParamDictionary());
        ((AppData)fixture.Project.AppData).SetDatabasePreferenceValue("default-currency", "NOK"); // the installation's settings
        ((AppData)fixture.Project.AppData).SetDatabasePreferenceValue("default-alternative-prefix", "A");
        ProjectBase.CurrentInstance = fixture.Project;
        try
        {
            VO.StandardFileDialog.Answer = _ => file;
            Choose((DBRecordListWindow)OffersArticlePage(), 1266);

            Assert.Equal("D-1 Desk Pro 1200.5 EUR; D-2 Desk Lite 990 EUR alternative", fixture.Executer.ExecuteScalar("SELECT string_agg(concat_ws(' ', article_no, article_name, price, currency, " +
                "CASE WHEN alternative_to IS NOT NULL THEN 'alternative' END), '; ' ORDER BY offered_article_id) FROM offered_article WHERE article_id = 2933", new ParamDictionary()));
            Assert.Equal("C-1 alternative; C-2 alternative; S-1", fixture.Executer.ExecuteScalar("SELECT string_agg(concat_ws(' ', article_no, " +
                "CASE WHEN alternative_to = 2931 THEN 'alternative' END), '; ' ORDER BY article_no) FROM offered_article WHERE article_id = 2931", new ParamDictionary()));
        }
        finally
        {
            VO.StandardFileDialog.Answer = null;
            ProjectBase.CurrentInstance = null;
            System.IO.File.Delete(file);
            fixture.Executer.ExecuteNonQuery("DELETE FROM article WHERE article_id = 2933; DELETE FROM preferences WHERE name IN ('default-currency', 'default-alternative-prefix')", new ParamDictionary());
        }
    }

    /// <summary>The offer's article page as the user opens it: the purchase view started, the offer chosen in its tree, its articles tab clicked.</summary>
    private static object OffersArticlePage()
    {
        StartPurchaseViewWindow.Start(System.IntPtr.Zero);
        var view = StartPurchaseViewWindow.oWin;
        Assert.True(((PurchaseTreeWindow)view.GetPaneClient(1)).TreeView.SelectItem(Symbol("Offer2931Supplier2931")));
        var tab = (OfferTabWindow)view.GetPaneClient(2);
        Assert.True(tab.TabControl.SelectTab(Symbol("OFFEREDARTICLELISTWINDOW")));
        tab.TabSelect(new VO.ControlNotifyEvent(tab.TabControl)); // the tab control's event
        return XSharp.__Usual.ToObject(tab.TabControl.CurrentPage);
    }

    /// <summary>An .xlsx file as Excel saves it: one sheet whose rows from firstRow hold the values from column A, texts in the shared strings.</summary>
    internal static void WriteWorkbook(string path, string sheetName, uint firstRow, params object?[][] rows)
    {
        using var document = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Create(path, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook);
        var workbook = document.AddWorkbookPart();
        workbook.Workbook = new X.Workbook(new X.Sheets(new X.Sheet { Name = sheetName, SheetId = 1, Id = "rId1" }));
        var strings = rows.SelectMany(r => r).OfType<string>().Distinct().ToList();
        workbook.AddNewPart<DocumentFormat.OpenXml.Packaging.SharedStringTablePart>().SharedStringTable = new X.SharedStringTable(strings.Select(t => new X.SharedStringItem(new X.Text(t))));
        workbook.AddNewPart<DocumentFormat.OpenXml.Packaging.WorksheetPart>("rId1").Worksheet = new X.Worksheet(new X.SheetData(rows.Select((values, r) =>
            new X.Row(values.Select((value, c) => (value, cell: (char)('A' + c) + (firstRow + r).ToString())).Where(v => v.value != null).Select(v => v.value is string text
                ? new X.Cell { CellReference = v.cell, DataType = X.CellValues.SharedString, CellValue = new X.CellValue(strings.IndexOf(text)) }
                : new X.Cell { CellReference = v.cell, CellValue = new X.CellValue((double)v.value!) })) { RowIndex = firstRow + (uint)r })));
    }

    /// <summary>
    /// On the agreement's article page (AgreementArticleSplitWindow) the article list's context-menu Delete
    /// (action 1151) takes the chosen offered article out of the agreement.
    /// </summary>
    [Fact]
    public void The_agreements_article_page_deletes_the_chosen_article_through_its_context_menu()
    {
        using var fixture = new Fixture();
        fixture.Project.User.TenderRights = PermissionLevel.FullAccess;
        var split = (PurchaseOccurrenceSplitWindow)XSharp.__Usual.ToObject(new AgreementTabWindow(fixture.Window, fixture.Project).TabControl.GetTabPage(1));
        var articles = (AgreementArticleAggregatedOccurrenceWindow)split.GetPaneClient(1);
        Assert.True(split.Load(fixture.Item<Agreement>("Agreement2931"), true)); // as the tab window loads its page

        articles.ListView.SelectItem(1);
        Choose(articles, 1151);

        Assert.Equal(0L, fixture.Executer.ExecuteScalar("SELECT count(*) FROM agreement_occurrence WHERE agreement_id = 2931", new ParamDictionary()));
    }

    /// <summary>
    /// The agreement's article page's Add (1204) opens the choice of the tender's offered articles not yet agreed;
    /// OK on the choice as shown agrees each article in all its rooms, the desk's alternative offer (sorting after it)
    /// not.
    /// </summary>
    [Fact]
    public void The_articles_shown_in_the_agreements_choice_are_agreed_in_all_their_rooms()
    {
        using var fixture = new Fixture();
        fixture.Executer.ExecuteNonQuery("INSERT INTO article (article_id, article_func_no, name, tender_id, price) VALUES (2932, '29.32', 'Desk', 2932, 80), (2933, '29.33', 'Lamp', 2932, 20); " +
            "INSERT INTO room (id, level, room_func_no, name) VALUES (2932, 2931, '29.002', 'Meeting'); " +
            "INSERT INTO occurrence (occurrence_id, article_id, room_id, quantity) VALUES (2934, 2932, 2931, 2), (2935, 2932, 2932, 1), (2936, 2933, 2932, 3); " +
            "SELECT move_to_tender(2934, 2931, 2932, 2, 0, 2931, NULL); SELECT move_to_tender(2935, 2932, 2932, 1, 0, 2931, NULL); SELECT move_to_tender(2936, 2932, 2933, 3, 0, 2931, NULL); " +
            "INSERT INTO offered_article (offered_article_id, tender_id, article_id, supplier_id, price, article_no, article_name) VALUES (2932, 2931, 2932, 2931, 70, 'S-2', 'Desk'), (2933, 2931, 2933, 2931, 15, 'S-3', 'Lamp'); " +
            "INSERT INTO offered_article (offered_article_id, tender_id, article_id, supplier_id, price, article_no, article_name, alternative_to) VALUES (2934, 2931, 2932, 2931, 60, 'S-4', 'Desk B', 2932)", new ParamDictionary());
        fixture.Project.User.TenderRights = PermissionLevel.FullAccess;
        ProjectBase.CurrentInstance = fixture.Project;
        try
        {
            var articles = (DBRecordListWindow)ChooseArticle(typeof(AgreementTabWindow), "Agreement2931").GetPaneClient(1);
            VO.DialogWindow.Answer = dialog =>
            {
                if (dialog is AgreementChooseOccurrencesDialog)
                    Press(dialog, "OK"); // else the progress of the saves
            };

            Choose(articles, 1204);

            Assert.Equal("2932 29.001 2 | 2932 29.002 1 | 2933 29.002 3", fixture.Executer.ExecuteScalar("SELECT string_agg(ao.offered_article_id || ' ' || r.room_func_no || ' ' || ao.quantity, ' | ' " +
                "ORDER BY ao.offered_article_id, r.room_func_no) FROM agreement_occurrence ao JOIN room r ON r.id = ao.room_id WHERE ao.agreement_id = 2931 AND ao.offered_article_id <> 2931", new ParamDictionary()));
        }
        finally
        {
            VO.DialogWindow.Answer = null;
            ProjectBase.CurrentInstance = null;
            fixture.Executer.ExecuteNonQuery("DELETE FROM purchase_occurrence WHERE article_id IN (2932, 2933); DELETE FROM offered_article WHERE offered_article_id IN (2932, 2933, 2934); " +
                "DELETE FROM occurrence WHERE article_id IN (2932, 2933); DELETE FROM room WHERE id = 2932; DELETE FROM article WHERE article_id IN (2932, 2933)", new ParamDictionary());
        }
    }

    /// <summary>A pane of a choice dialog (its list window field).</summary>
    private static DBRecordListWindow Pane(VO.DialogWindow dialog, string field) =>
        (DBRecordListWindow)dialog.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(dialog)!;

    /// <summary>The user presses the dialog's button of the name (OKCancelButtonDrawer's OK).</summary>
    private static void Press(VO.DialogWindow dialog, string button) =>
        dialog.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).OfType<VO.PushButton>().Single(b => b.NameSym.ToString() == button).Click();

    /// <summary>
    /// A tender group's articles page (TENDERGROUPAOWIN: TenderGroupOccurrenceSplitWindow, as the group's tab window
    /// makes it) lists the group's chair with its net quantity.
    /// </summary>
    [Fact]
    public void The_tender_groups_articles_page_lists_its_article()
    {
        using var fixture = new Fixture();
        var tab = new TenderSubGroupTabWindow(fixture.Window, fixture.Project);
        Assert.True(tab.TabControl.SelectTab(Symbol("TENDERGROUPAOWIN")));
        var articles = (TenderGroupAOWin)((PurchaseOccurrenceSplitWindow)XSharp.__Usual.ToObject(tab.TabControl.CurrentPage)).GetPaneClient(1);

        Assert.True(articles.Load(fixture.Item<TenderGroup>("TenderGroup2932"), true));

        Assert.Equal(1, articles.ListView.ItemCount);
        Assert.Contains("29.31", FirstRow(articles.ListView));
    }
    /// <summary>
    /// In the purchase view as the client opens it, the offer chosen in the purchase tree, its article page chosen and
    /// its offered article double-clicked open the offered article's window: a price correction added from its price
    /// corrections' menu (Add) and lifetime costs generated for two years from its lifetime costs' menu are saved; the
    /// manufacturer chosen with the detail pane's button, then cleared with its clear button, is saved on each close.
    /// </summary>
    [Fact]
    public void An_offered_articles_price_correction_is_added_and_its_lifetime_costs_generated_from_their_menus()
    {
        using var fixture = new Fixture();
        fixture.Executer.ExecuteNonQuery("INSERT INTO lifetimecost_category (name, no) VALUES ('Service2931', 1); INSERT INTO supplier (supplier_id, name) VALUES (2932, 'Armchair Co')", new ParamDictionary());
        fixture.Project.User.TenderRights = PermissionLevel.FullAccess; // the two lists' menus are for full access
        ProjectBase.CurrentInstance = fixture.Project;
        try
        {
            var articles = (OfferedArticleListWindow)OffersArticlePage();
            Assert.True((bool)articles.ListView.SelectItem(1));
            var corrected = new List<string>();
            const string Manufacturer = "SELECT manufacturer_id FROM offered_article WHERE offered_article_id = 2931";
            VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYYES; // save the changes as the window closes

            VO.DialogWindow.Answer = dialog => // the manufacturer, the amount (the correction) or the years (the generation), then OK
            {
                if (dialog is SelectSupplierDialog suppliers)
                    suppliers.ListView.SelectItem(Enumerable.Range(1, suppliers.ListView.ItemCount).Single(n => FirstRow(suppliers.ListView, n)[0] == "Armchair Co"));
                var controls = dialog.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).ToList();
                if (dialog is not SelectSupplierDialog)
                    controls.OfType<VO.SingleLineEdit>().First().Value = dialog is DynamicDrawerDBRecordDialog ? 25 : 2;
                controls.OfType<VO.PushButton>().Single(b => b.NameSym.ToString() == "OKBUTTON").Click();
            };
            LegacyDialog.Open(() => articles.ListViewMouseButtonDoubleClick(new VO.ListViewMouseEvent { Control = articles.ListView }), shown =>
            {
                var window = (OfferedArticleDetailViewWindow)shown;
                foreach (var (pane, item) in new[] { (2, "ADDMENUCOMMAND"), (2, "ADDMENUCOMMAND"), (3, "GENERATELIFETIMECOSTS") })
                {
                    var list = (DBRecordListWindow)window.GetPaneClient(pane);
                    VO.Menu menu = ((global::ContextMenu)XSharp.__Usual.ToObject(list.ListView.ContextMenu)).Menu;
                    list.MenuCommand(new VO.MenuCommandEvent(menu, menu.GetItemID(item), list));
                    corrected.Add(FirstRow(articles.ListView)[10].Trim()); // the page's corrected price, as the owner's NOTIFY leaves it
                }
                ((VO.PushButton)((VO.Window)window.GetPaneClient(1)).GetControl("ChooseManufacturer")).Click();
            });
            Assert.Equal(new[] { "65.00", "90.00", "90.00" }, corrected); // 40 corrected by 25, then by 25 again
            Assert.Equal(2932, fixture.Executer.ExecuteScalar(Manufacturer, new ParamDictionary())); // saved as the window closed

            LegacyDialog.Open(() => articles.ListViewMouseButtonDoubleClick(new VO.ListViewMouseEvent { Control = articles.ListView }),
                shown => ((VO.PushButton)((VO.Window)((OfferedArticleDetailViewWindow)shown).GetPaneClient(1)).GetControl("ClearChooseManufacturer")).Click());
            Assert.Null(fixture.Executer.ExecuteScalar(Manufacturer, new ParamDictionary()));
        }
        finally
        {
            VO.DialogWindow.Answer = null;
            VO.TextBox.Answer = null;
            ProjectBase.CurrentInstance = null;
            fixture.Executer.ExecuteNonQuery("DELETE FROM lifetimecost_category WHERE name = 'Service2931'; UPDATE offered_article SET manufacturer_id = NULL WHERE offered_article_id = 2931; " +
                "DELETE FROM supplier WHERE supplier_id = 2932", new ParamDictionary());
        }

        Assert.Equal(50m, fixture.Executer.ExecuteScalar("SELECT sum(value) FROM price_correction WHERE offered_article_id = 2931", new ParamDictionary()));
        Assert.Equal(2L, fixture.Executer.ExecuteScalar("SELECT count(*) FROM article_lifetime_cost WHERE offered_article_id = 2931 AND type = 'Service2931'", new ParamDictionary()));
    }
}
