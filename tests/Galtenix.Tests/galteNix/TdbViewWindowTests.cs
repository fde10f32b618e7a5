using Frontend.Infrastructure.DI;
using galteNix;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The Midafen window as the client opens it (StartMidafenTopWindow) over the menu action table the
/// client's start fills (AppData.InitActions): its toolbar and window menu, the context
/// menus of its navigation trees and of its system list and of its document
/// folders and files, each command sent as VO sends it to the method its item names.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbViewWindowTests
{
    /// <summary>The preferences the TDB manager reads from the Windows registry first, which this machine lacks: none set.</summary>
    private sealed class NoRegistryTdbManager(Project project, bool enableDV = false) : TdbManager(project)
    {
        public override bool DisableResponsibility => false;
        public override bool DisableTypeUnique => false;
        public override bool EnableDV => enableDV;
    }

    /// <summary>The project's NS 3420 page and maintenance routine preferences, which it reads from the Windows registry first (absent here).</summary>
    private sealed class NoRegistryProject(string number, AppData appData, NpgsqlTestExecuter executer, bool maintenanceRoutines = false) : Project("", number, "Project", appData, () => executer)
    {
        public override bool IsShowNS3420ForMIDAFEN => false;
        public override bool IsShowMaintenanceRoutinesForMidafen => maintenanceRoutines;
    }

    private sealed class MidafenWindow(Project project) : TdbViewWindow(System.IntPtr.Zero, project)
    {
        public TdbListWindow List => oCompSysListWindow;
        public FileRecordListWindow Files => oFileList;

        public T Tree<T>(string tab) where T : LevelItemTreeWindow
        {
            var tabs = oNavWindow.GetAllChildren().Select(u => __Usual.ToObject(u)).OfType<VO.TabControl>().Single();
            return (T)__Usual.ToObject(tabs.GetTabPage(XSharp.RT.Functions.String2Symbol(tab)));
        }
    }

    private static void InMidafen(string projectNo, System.Action<NpgsqlTestExecuter, Project> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(executer, projectNo, user);
            user.TdbRights = PermissionLevel.Write;
            ((AppData)project.VOAppData).InitActions();
            project.WindowCacheProvider = new NoWindowCaches();
            project.TdbManager = new NoRegistryTdbManager(project);
            ProjectBase.CurrentInstance = project;
            test(executer, project);
        }
        finally
        {
            VO.DialogWindow.Answer = null;
            VO.TextBox.Answer = null;
            ProjectBase.CurrentInstance = null;
            executer.ExecuteNonQuery("DELETE FROM tdb_system WHERE project_id = @p; DELETE FROM tdb_file_folder WHERE project_id = @p", new ParamDictionary { { "p", projectNo } });
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    private static void Command(VO.Window window, VO.Menu menu, int id) =>
        window.MenuCommand(new __Usual(new VO.MenuCommandEvent(menu, id, window)));

    /// <summary>Opens a tree's or list's context menu as VO does: MenuInit on the window it belongs to.</summary>
    private static T Open<T>(VO.Window window, VO.Menu menu) where T : VO.Menu
    {
        window.MenuInit(new __Usual(new VO.MenuInitEvent(menu, window)));
        return (T)menu;
    }

    private static IEnumerable<T> Controls<T>(VO.Window window) => window.GetAllChildren().Select(u => __Usual.ToObject(u)).OfType<T>();

    /// <summary>A tab of a tab window chosen as a click on it does: the tab selected and the window's TabSelect (TCN_SELCHANGE).</summary>
    private static void ChooseTab(DbItemTabWindow window, string tab)
    {
        Assert.True(window.TabControl.SelectTab(XSharp.RT.Functions.String2Symbol(tab)));
        window.TabSelect(new VO.ControlNotifyEvent(window.TabControl));
    }

    private static TdbSystem NewSystem(Project project, string number)
    {
        var classification = new TdbSystemClassification(0, "Ventilation", project) { Number = number };
        Assert.True(classification.Save());
        return ((TdbManager)project.TdbManager).CreateNewSystem("Ventilation", classification, classification.ID);
    }

    [Fact]
    public void The_window_s_toolbar_and_menu_items_name_its_methods_and_moving_systems_asks_which()
    {
        InMidafen("2956", (executer, project) =>
        {
            var window = new MidafenWindow(project);
            var menu = (_Menu)window.Menu;

            foreach (var (aid, method) in new[]
                     {
                         (1230, nameof(TdbViewWindow.AddComponent)), (1240, nameof(TdbViewWindow.AddSystem)), (1239, nameof(TdbViewWindow.Save)),
                         (1292, nameof(TdbViewWindow.SearchAdvanced)), (1263, nameof(TdbViewWindow.ChooseDefaultContractNo)),
                         (1390, nameof(TdbViewWindow.ImportSystemsAndComponentsFromExcel)),
                     })
                Assert.Equal(method.ToUpperInvariant(), menu.GetItemSymbol(aid).ToString().ToUpperInvariant());
            Assert.True(((VO.ToolBar)window.ToolBar).IsItemEnabled(1292));

            var shown = new List<VO.DialogWindow>();
            VO.DialogWindow.Answer = dialog => shown.Add(dialog);
            Command(window, menu, menu.GetItemID("MOVESYSTEMSTOOTHERPROJECT"));
            Assert.IsType<TdbChooseSystemDialog>(Assert.Single(shown));
        });
    }

    [Fact]
    public void An_empty_classification_s_menu_deletes_it()
    {
        InMidafen("2957", (executer, project) =>
        {
            var classification = new TdbSystemClassification(0, "Heating", project) { Number = "2957" };
            Assert.True(classification.Save());
            var tree = new MidafenWindow(project).Tree<TdbSystemTreeWindow>("SYSTEMTREE");
            Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(classification.StrId)));

            var menu = Open<DynamicMenu>(tree, (VO.Menu)tree.TreeView.ContextMenu);
            Assert.True(menu.IsItemEnabled(1219));
            VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYYES;
            Command(tree, menu, 1219);

            Assert.Equal(0L, executer.ExecuteScalar("SELECT count(*) FROM tdb_system_classification WHERE id = @c", new ParamDictionary { { "c", classification.ID } }));
        });
    }

    /// <summary>
    /// The system list's context menu: each item names the list's method, and MenuInit leaves the
    /// items that act on a selected system or component disabled while nothing is selected (the
    /// list reads its selection from the row's record).
    /// </summary>
    [Fact]
    public void The_system_list_s_menu_names_its_methods_and_follows_the_selection()
    {
        InMidafen("2959", (executer, project) =>
        {
            var list = new MidafenWindow(project).List;
            var menu = Open<_Menu>(list, ((ContextMenu)list.ListView.ContextMenu).Menu);

            foreach (var (aid, method) in new[]
                     {
                         (1229, nameof(TdbListWindow.Copy)), (1231, nameof(TdbListWindow.CopyMultiple)), (1233, nameof(TdbListWindow.Delete)),
                         (1248, nameof(TdbListWindow.GoTo)), (1250, nameof(TdbListWindow.CopyComponentSpesificationFrom)),
                         (1251, nameof(TdbListWindow.CopyComponentSpesificationTo)), (1285, nameof(TdbListWindow.CreateStandardComponentData)),
                         (1286, nameof(TdbListWindow.DropStandardComponentData)), (1288, nameof(TdbListWindow.CreateStandardComponentFromUniqueComponent)),
                         (1289, nameof(TdbListWindow.GoToStandardComponent)), (1368, nameof(TdbListWindow.CopyToAnotherLocation)),
                     })
            {
                Assert.Equal(method.ToUpperInvariant(), menu.GetItemSymbol(aid).ToString());
                Assert.Equal(aid == 1288, menu.IsItemEnabled(aid));
            }
        });
    }

    /// <summary>
    /// In the Midafen window as the client opens it, the system's classification chosen in the
    /// system tree lists the system and its component, and the system's row chosen there loads the system's
    /// tab window: its value tab (a Midafen flag placed on systems) shows the value stored for the system;
    /// a name changed on its detail tab is saved by the window's Save (1239). A second system's row
    /// chosen as well shows the several-elements tab, whose ticked name Save writes to both; the first
    /// row let go leaves the second system's tab. A double-click on its relation to a system of
    /// another classification (whose node is not opened yet) chooses that system in the tree and its tab.
    /// </summary>
    [Fact]
    public void A_system_chosen_through_the_tree_and_the_list_shows_and_saves_its_values_and_goes_to_a_related_system()
    {
        InMidafen("2964", (executer, project) =>
        {
            project.User.TdbRights = PermissionLevel.FullAccess; // a project admin: systems are editable for them
            var cache = new Domain.DynGui.WindowCache("Midafen", true);
            var flag = cache.CreateFlag();
            (flag.FlagNo, flag.Label, flag.Placement) = ("2964", "Air", "system");
            var group = flag.CreateGroup();
            group.GroupNo = "1";
            var element = group.CreateGroupElement();
            element.GroupElementNo = "1";
            var field = element.CreateField();
            (field.FieldNo, field.Label, field.Type) = ("1", "Air flow", Infrastructure.FieldDataType.Text);
            executer.ExecuteNonQuery("INSERT INTO tdb_flag (flag_no, placement) VALUES ('2964', 'system'); INSERT INTO tdb_group (flag_no, group_no) VALUES ('2964', '1'); " +
                "INSERT INTO tdb_group_element (flag_no, group_no, group_element_no) VALUES ('2964', '1', '1'); INSERT INTO tdb_field (flag_no, group_no, group_element_no, field_no) VALUES ('2964', '1', '1', '1'); " +
                "INSERT INTO tdb_component_classification (classification, name) VALUES ('QA64', 'Fan') ON CONFLICT DO NOTHING", new ParamDictionary());
            var system = NewSystem(project, "2964");
            var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QA64"];
            var component = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, type, "Supply fan");
            executer.ExecuteNonQuery("INSERT INTO tdb_data_system (system_id, flag_no, group_no, group_element_no, field_no, text_data) VALUES (@id, '2964', '1', '1', '1', '2400 m3/h')", new ParamDictionary { { "id", system.ID } });
            var second = ((TdbManager)project.TdbManager).CreateNewSystem("Exhaust", system.Parent, 0);
            var related = NewSystem(project, "2965");
            Assert.True(new TdbSystemConnection(new __Usual(related), new __Usual(second), "Supplies", project).Save());
            try
            {
                project.WindowCacheProvider = new NoWindowCaches { MidafenWindowCache = cache };
                var (window, tree, list) = Start();
                var tab = (TdbSystemTabWindow)window.GetPaneClient(3);
                Assert.True(tab.TabControl.SelectTab(XSharp.RT.Functions.String2Symbol("DynTab_2964")));

                Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(system.ParentStrId)));
                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, system.Number)));

                var page = (VO.Window)__Usual.ToObject(tab.TabControl.CurrentPage);
                Assert.Contains("2400 m3/h", Controls<VO.SingleLineEdit>(page).Select(e => e.TextValue.ToString()));

                var menu = (VO.Menu)window.Menu;
                ChooseTab(tab, "_DETAIL");
                Controls<VO.SingleLineEdit>((VO.Window)__Usual.ToObject(tab.TabControl.CurrentPage)).Single(e => e.TextValue.ToString() == system.Name && !e.ReadOnly).TextValue = "Supply air";
                Command(window, menu, 1239);
                Assert.Equal("Supply air", executer.ExecuteScalar("SELECT name FROM tdb_system WHERE id = @id", new ParamDictionary { { "id", system.ID } }));

                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, second.Number)));
                var several = Assert.IsType<TdbMultipleElementsTabWindow>(__Usual.ToObject(window.GetPaneClient(3)));
                var edit = (VO.Window)__Usual.ToObject(several.TabControl.CurrentPage);
                var controls = Controls<VO.Control>(edit).ToList();
                var nameTick = Controls<VO.CheckBox>(edit).ElementAt(1); // the name's row (the second): its check box, then its edit
                nameTick.Checked = true;
                edit.ButtonClick(new VO.ControlEvent(nameTick));
                ((VO.SingleLineEdit)controls[controls.IndexOf(nameTick) + 1]).TextValue = "Air";
                Command(window, menu, 1239);
                Assert.Equal(2L, executer.ExecuteScalar("SELECT count(*) FROM tdb_system WHERE id IN (@s, @t) AND name = @n", new ParamDictionary { { "s", system.ID }, { "t", second.ID }, { "n", "Air" } }));

                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, system.Number), false));
                Assert.Equal(second.ID, tab.Item.ID);
                ChooseTab(tab, "TdbSystemRelationListWindow");
                var relations = (TdbSystemRelationListWindow)__Usual.ToObject(tab.TabControl.CurrentPage);
                Assert.True((bool)relations.ListView.SelectItem(1));
                relations.ListViewMouseButtonDoubleClick(new VO.ListViewMouseEvent { Control = relations.ListView });
                Assert.Equal(related.ID, Assert.IsType<TdbSystem>(tree.GetSelectedLevelItem()).ID);
                Assert.Equal(related.ID, tab.Item.ID);

                // A component chosen alone shows its own tab window (its detail page set read-only or not).
                Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(system.ParentStrId)));
                foreach (var n in Enumerable.Range(1, list.ListView.ItemCount)) list.ListView.SelectItem(n, false);
                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, component.Number)));
                Assert.Equal(component.ID, Assert.IsType<TdbComponent>(((DbItemTabWindow)__Usual.ToObject(window.GetPaneClient(3))).Item).ID);
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_data_system WHERE flag_no = '2964'; DELETE FROM tdb_flag WHERE flag_no = '2964'", new ParamDictionary());
            }
        });
    }

    /// <summary>The list of a TDB chooser dialog (013 TdbAbstractChooseItemsDialog), where the user picks the rows.</summary>
    private static DBRecordListWindow ChooserList(VO.Window dialog) => (DBRecordListWindow)typeof(Torvoza.Galtenix.Midafen.TdbAbstractChooseItemsDialog)
        .GetField("oListWin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(dialog)!;

    private static void Click(VO.Window window, string name) => Controls<VO.PushButton>(window).Single(b => b.NameSym.ToString().Equals(name, System.StringComparison.OrdinalIgnoreCase)).Click();

    /// <summary>
    /// A system chosen in the Midafen list, its add component (1230) opens the add-component dialog on its
    /// component types; the user searches, picks two of the types found and presses OK: the system gets a component of each.
    /// </summary>
    [Fact]
    public void Two_component_types_found_in_the_add_component_dialog_are_added_to_the_chosen_system()
    {
        InMidafen("2991", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QX2991A', 'Pump'), ('QX2991B', 'Valve') ON CONFLICT DO NOTHING", new ParamDictionary());
            var system = NewSystem(project, "2991");
            var (window, tree, list) = Start();
            Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(system.ParentStrId)));
            Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, system.Number)));

            VO.DialogWindow.Answer = dialog =>
            {
                Assert.IsType<TdbAddComponentDialog>(dialog);
                Controls<VO.SingleLineEdit>(dialog).Single().TextValue = "QX2991";
                Click(dialog, "Search");
                var types = ChooserList(dialog).ListView;
                Assert.Equal(2, types.ItemCount);
                types.SelectItem(1);
                types.SelectItem(2);
                var ok = Controls<VO.PushButton>(dialog).Single(b => b.ControlID == 1);
                Assert.True(ok.IsEnabled());
                ok.Click();
            };
            Command(window, (VO.Menu)window.Menu, 1230);

            Assert.Equal(new[] { "Pump", "Valve" }, executer.ExecuteQuery("SELECT name FROM tdb_component WHERE system = @s ORDER BY name",
                new ParamDictionary { { "s", system.ID } }).Select(r => (string)r["name"]));
        });
    }

    /// <summary>
    /// A system's contract chosen on its detail tab is saved by the window's Save (1239); so are a component's
    /// contract chosen on its detail tab and the type chosen by its type button (ChooseType) in the type chooser.
    /// </summary>
    [Fact]
    public void A_system_s_contract_chosen_on_its_tab_is_saved()
    {
        InMidafen("2992", (executer, project) =>
        {
            project.User.TdbRights = PermissionLevel.FullAccess;
            executer.ExecuteNonQuery("INSERT INTO tdb_contract (no, name, project_id) VALUES ('K1', 'Ventilation', '2992'), ('K2', 'Heating', '2992'); " +
                "INSERT INTO tdb_component_classification (classification, name) VALUES ('QX2992', 'Fan'), ('QY2992', 'Damper') ON CONFLICT DO NOTHING", new ParamDictionary());
            try
            {
                var system = NewSystem(project, "2992");
                var component = new TdbSystemLevelItemFactory().CreateChildComponent(system, project,
                    (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QX2992"], "Supply fan");
                var (window, tree, list) = Start();
                Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(system.ParentStrId)));
                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, system.Number)));
                var tab = (TdbSystemTabWindow)window.GetPaneClient(3);
                ChooseTab(tab, "_DETAIL");
                var page = (VO.Window)__Usual.ToObject(tab.TabControl.CurrentPage);
                var contract = Controls<VO.ComboBox>(page).Single();
                contract.SelectItem(contract.FindItem("K2 - Heating")); // the user's choice: the item, then the window's ListBoxSelect (CBN_SELCHANGE)
                page.ListBoxSelect(new VO.ControlEvent(contract));
                Command(window, (VO.Menu)window.Menu, 1239);

                Assert.Equal("K2", executer.ExecuteScalar("SELECT contract_no FROM tdb_system WHERE id = @id", new ParamDictionary { { "id", system.ID } }));

                list.ListView.SelectItem(Row(list.ListView, system.Number), false);
                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, component.Number)));
                var componentTab = Assert.IsType<TdbComponentTabWindow>(__Usual.ToObject(window.GetPaneClient(3)));
                ChooseTab(componentTab, "DETAIL");
                page = (VO.Window)__Usual.ToObject(componentTab.TabControl.CurrentPage);
                contract = Controls<VO.ComboBox>(page).Single();
                contract.SelectItem(contract.FindItem("K1 - Ventilation"));
                page.ListBoxSelect(new VO.ControlEvent(contract));
                VO.DialogWindow.Answer = dialog =>
                {
                    Controls<VO.SingleLineEdit>(dialog).Single().TextValue = "QY2992";
                    Click(dialog, "Search");
                    Assert.True((bool)ChooserList(dialog).ListView.SelectItem(1));
                    Click(dialog, "Ok");
                };
                Click(page, "ChooseType");
                Command(window, (VO.Menu)window.Menu, 1239);

                var row = executer.ExecuteQuery("SELECT contract_no, classification FROM tdb_component WHERE id = @id", new ParamDictionary { { "id", component.ID } }).Single();
                Assert.Equal(("K1", "QY2992"), ((string)row["contract_no"], (string)row["classification"]));
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_contract WHERE project_id = '2992'", new ParamDictionary());
            }
        });
    }

    /// <summary>
    /// A component chosen in the Midafen list, the standard component button on its detail page opens the standard
    /// component chooser; the user shows the standard components of the component's type, picks one and presses OK:
    /// the component is made from it; with a second component chosen, the several-elements page's button does so for both.
    /// </summary>
    [Fact]
    public void A_standard_component_chosen_on_a_component_s_page_is_saved()
    {
        InMidafen("2993", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QX2993', 'Fan') ON CONFLICT DO NOTHING", new ParamDictionary());
            var standard = (int)executer.ExecuteScalar("INSERT INTO tdb_standard_component (name, product_name) VALUES ('Fan 2993', 'F-2993') RETURNING id", new ParamDictionary())!;
            try
            {
                executer.ExecuteNonQuery("INSERT INTO tdb_standard_component_classification (standard_component, classification) VALUES (@s, 'QX2993')", new ParamDictionary { { "s", standard } });
                var system = NewSystem(project, "2993");
                var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QX2993"];
                var component = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, type, "Supply fan");
                var second = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, type, "Exhaust fan");
                var (window, tree, list) = Start();
                Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(system.ParentStrId)));
                foreach (var n in Enumerable.Range(1, list.ListView.ItemCount)) list.ListView.SelectItem(n, false);
                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, component.Number)));
                var tab = Assert.IsType<TdbComponentTabWindow>(__Usual.ToObject(window.GetPaneClient(3)));
                ChooseTab(tab, "DETAIL");

                VO.DialogWindow.Answer = dialog =>
                {
                    Assert.IsType<TdbChooseStandardComponentDialog>(dialog);
                    Click(dialog, "ShowSuggestions");
                    Assert.True((bool)ChooserList(dialog).ListView.SelectItem(1));
                    Click(dialog, "Ok");
                };
                Click((VO.Window)__Usual.ToObject(tab.TabControl.CurrentPage), "ChooseStandardComponent");

                Assert.Equal(standard, executer.ExecuteScalar("SELECT standard_component_id FROM tdb_component WHERE id = @id", new ParamDictionary { { "id", component.ID } }));

                // A second component chosen as well: the several-elements page's button makes both from it.
                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, second.Number)));
                var several = Assert.IsType<TdbMultipleElementsTabWindow>(__Usual.ToObject(window.GetPaneClient(3)));
                Click((VO.Window)__Usual.ToObject(several.TabControl.CurrentPage), "ChooseStandardComponent");
                Assert.Equal(2L, executer.ExecuteScalar("SELECT count(*) FROM tdb_component WHERE id IN (@a, @b) AND standard_component_id = @s",
                    new ParamDictionary { { "a", component.ID }, { "b", second.ID }, { "s", standard } }));
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_standard_component WHERE id = @s", new ParamDictionary { { "s", standard } });
            }
        });
    }

    [Fact]
    public void The_document_folders_menu_makes_a_folder_and_the_file_list_has_its_menu()
    {
        InMidafen("2963", (executer, project) =>
        {
            var window = new MidafenWindow(project);
            var tree = window.Tree<Torvoza.Galtenix.Gui.TdbFolderTreeWindow>("FOLDERTREE");
            Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol("TopItem")));
            var menu = Open<DynamicMenu>(tree, (VO.Menu)tree.TreeView.ContextMenu);
            Command(tree, menu, 1280);
            var folder = Assert.IsType<TdbFileFolder>(tree.GetSelectedLevelItem());
            Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM tdb_file_folder WHERE project_id = '2963' AND folder_id = @f", new ParamDictionary { { "f", folder.ID } }));

            // The file list of the folder: its menu (FileRecordListWindowMenu) offers a new file on
            // an empty selection and opening, saving and properties on a chosen file.
            var files = window.Files;
            var fileMenu = Open<FileRecordListWindowMenu>(files, (VO.Menu)files.ListView.ContextMenu);
            Assert.True(fileMenu.IsItemEnabled(1279));
            Assert.False(fileMenu.IsItemEnabled(1273));
            Assert.Equal("OPENFILE", fileMenu.GetItemSymbol(1273).ToString().ToUpperInvariant());
        });
    }

    private sealed class DocumentProject : Domain.IProject
    {
        private static readonly Npgsql.NpgsqlConnectionStringBuilder Database = new(TestDatabase.ConnectionString);
        public string Id => "2966";
        public string DatabaseName => Database.Database!;
        public string ServerName => Database.Host!;
    }

    private sealed class DocumentUser : Domain.IUserIdentity
    {
        public string UserName => new Npgsql.NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString).Username!;
    }

    private sealed class DocumentServiceAddress(string url) : global::Infrastructure.Preferences.IDbPreferenceService
    {
        public object GetDatabasePreference(string key, object defaultValue) => key == "file-service-url" ? url : defaultValue;
        public void SetDatabasePreferenceValue(string key, string value) => throw new System.NotSupportedException();
    }

    /// <summary>
    /// In the Midafen window, a document filed in a new folder from the folder's file list (1279: the file
    /// chosen and OK in its properties dialog, TdbFilePropertiesDialog) goes to the document service (stubs/DocumentServer,
    /// reached through the client's container) and is listed; opened (1273) it is fetched into the program's temporary
    /// folder, read-only, with no save-as asked; deleted (1276) its row is gone.
    /// </summary>
    [Fact]
    public void A_document_filed_in_a_folder_is_listed_opened_and_deleted_from_the_file_list_s_menu()
    {
        using var server = new DocumentServer.DocumentServer(new Npgsql.NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString).Port);
        var previous = Frontend.Infrastructure.DI.Container.NinjectInstance;
        var upload = Path.Combine(Path.GetTempPath(), "fan-2966.pdf");
        File.WriteAllBytes(upload, new byte[] { 37, 80, 68, 70, 29, 66 });
        var asked = new List<VO.StandardFileDialog>();
        InMidafen("2966", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO project (id, name) VALUES (@p, 'Midafen') ON CONFLICT DO NOTHING", new ParamDictionary { { "p", "2966" } });
            var kernel = new StandardKernel(new FrontendInfrastructureModule());
            kernel.Bind<global::Infrastructure.Preferences.IDbPreferenceService>().ToConstant(new DocumentServiceAddress(server.Url));
            kernel.Bind<Domain.IProject>().To<DocumentProject>();
            kernel.Bind<Domain.IUserIdentity>().To<DocumentUser>();
            kernel.Bind<ISqlExecuter>().ToConstant(executer);
            SetContainer(kernel);
            try
            {
                var window = new MidafenWindow(project);
                var tree = window.Tree<Torvoza.Galtenix.Gui.TdbFolderTreeWindow>("FOLDERTREE");
                Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol("TopItem")));
                Command(tree, Open<DynamicMenu>(tree, (VO.Menu)tree.TreeView.ContextMenu), 1280);
                var files = window.Files;

                VO.StandardFileDialog.Answer = dialog => { asked.Add(dialog); return upload; };
                VO.DialogWindow.Answer = shown =>
                {
                    var buttons = shown.GetAllChildren().Select(c => __Usual.ToObject(c)).OfType<VO.PushButton>().ToList();
                    buttons.Single(b => b.NameSym.ToString().Equals("ChooseFile", System.StringComparison.OrdinalIgnoreCase)).Click();
                    shown.GetAllChildren().Select(c => __Usual.ToObject(c)).OfType<VO.MultiLineEdit>().Single().TextValue = "Supply fan data sheet";
                    buttons.Single(b => b.NameSym.ToString() == "OK").Click();
                };
                Command(files, Open<FileRecordListWindowMenu>(files, (VO.Menu)files.ListView.ContextMenu), 1279);
                var id = (int)executer.ExecuteScalar("SELECT fileid FROM tdb_file WHERE project_id = @p AND document_name = 'fan-2966.pdf' AND description = 'Supply fan data sheet'", new ParamDictionary { { "p", "2966" } });
                Assert.Equal(new byte[] { 37, 80, 68, 70, 29, 66 }, server.Get(id).Content);
                Assert.True((bool)files.ListView.SelectItem(Enumerable.Range(1, files.ListView.ItemCount).Single(n => files.ListView.GetItemAttributes(n).GetText(XSharp.RT.Functions.String2Symbol("Name")) == "fan-2966.pdf")));

                Command(files, Open<FileRecordListWindowMenu>(files, (VO.Menu)files.ListView.ContextMenu), 1273);
                var copy = Assert.Single(Directory.GetFiles(global::Infrastructure.FileSystemHelper.GetTempPath(), id + "_*_fan-2966.pdf"));
                Assert.Equal(new byte[] { 37, 80, 68, 70, 29, 66 }, File.ReadAllBytes(copy));
                Assert.True(File.GetAttributes(copy).HasFlag(FileAttributes.ReadOnly));
                Assert.IsType<VO.OpenDialog>(Assert.Single(asked));

                VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYYES;
                Command(files, Open<FileRecordListWindowMenu>(files, (VO.Menu)files.ListView.ContextMenu), 1276);
                Assert.Equal(0L, executer.ExecuteScalar("SELECT count(*) FROM tdb_file WHERE fileid = @id", new ParamDictionary { { "id", id } }));
                File.Delete(copy);
            }
            finally
            {
                VO.StandardFileDialog.Answer = null;
                SetContainer(previous);
                File.Delete(upload);
                executer.ExecuteNonQuery("DELETE FROM project WHERE id = @p", new ParamDictionary { { "p", "2966" } });
            }
        });
    }

    /// <summary>
    /// The maintenance routines opened by the Midafen window's 1301 (shown with the TI and DV and the maintenance
    /// routine preferences) close at once. A routine added from their toolbar (1296)
    /// opens on its detail tab, where its name is typed; on closing the tab asks whether to save it and saves it.
    /// Shown again among all routines (1298), it is deleted from the list (1297).
    /// </summary>
    [Fact]
    public void A_maintenance_routine_added_from_the_toolbar_is_saved_on_its_tab_and_deleted_from_the_list()
    {
        InMidafen("2968", (executer, legacy) =>
        {
            var project = new NoRegistryProject("2968", (AppData)legacy.VOAppData, executer, maintenanceRoutines: true);
            GALTENIX.WpfAppController.InitLegacyManagers(project);
            project.WindowCacheProvider = new NoWindowCaches();
            project.TdbManager = new NoRegistryTdbManager(project, enableDV: true);
            ProjectBase.CurrentInstance = project;
            var window = new MidafenWindow(project);
            var name = new ParamDictionary { { "n", "Filter change 2966" } };
            void Open(System.Action<TdbMaintenanceView> user) =>
                Assert.Single(LegacyDialog.Open(() => Command(window, (VO.Menu)window.Menu, 1301), dialog => user((TdbMaintenanceView)dialog)));
            try
            {
                Open(_ => { });
                VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYYES; // save the changed routine? delete it? yes
                Open(view =>
                {
                    Command(view, (VO.Menu)view.Menu, 1296);
                    var tab = (DbItemTabWindow)view.GetPaneClient(2);
                    Controls<VO.SingleLineEdit>((VO.Window)__Usual.ToObject(tab.TabControl.CurrentPage)).First().TextValue = "Filter change 2966"; // the name's edit
                });
                Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM tdb_maintenance WHERE maintenance_routine = @n AND interval_type = 'c'", name));

                Open(view =>
                {
                    Command(view, (VO.Menu)view.Menu, 1298);
                    Assert.True((bool)view.ListView.SelectItem(Enumerable.Range(1, view.ListView.ItemCount)
                        .Single(n => view.ListView.GetItemAttributes(n).GetText(XSharp.RT.Functions.String2Symbol("NAME")) == "Filter change 2966")));
                    Command(view, (VO.Menu)view.Menu, 1297);
                });
                Assert.Equal(0L, executer.ExecuteScalar("SELECT count(*) FROM tdb_maintenance WHERE maintenance_routine = @n", name));
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_maintenance WHERE maintenance_routine = @n", name);
            }
        });
    }

    /// <summary>The client's start sets its container (Configure.DiscoverAndConfigure); the test puts back the one before.</summary>
    private static void SetContainer(IKernel? kernel)
    {
        typeof(Frontend.Infrastructure.DI.Container).GetProperty(nameof(Frontend.Infrastructure.DI.Container.NinjectInstance))!.SetValue(null, kernel);
        typeof(Frontend.Infrastructure.DI.Container).GetProperty(nameof(Frontend.Infrastructure.DI.Container.Instance))!.SetValue(null, kernel == null ? null : new NinjectContainer(kernel));
    }

    /// <summary>The Midafen window opened by its starter, as the client opens it, with its system tree and its list.</summary>
    private static (TdbViewWindow window, TdbSystemTreeWindow tree, TdbListWindow list) Start()
    {
        var starter = new StartMidafenTopWindow();
        starter.Start(System.IntPtr.Zero);
        var window = starter.TdbViewWindow;
        var navigation = Controls<VO.TabControl>(window.GetPaneClient(1)).Single();
        return (window, (TdbSystemTreeWindow)navigation.GetTabPage(XSharp.RT.Functions.String2Symbol("SYSTEMTREE")), (TdbListWindow)window.GetPaneClient(2));
    }

    /// <summary>The list's row that shows the number.</summary>
    private static int Row(VO.ListView view, string number) =>
        Enumerable.Range(1, view.ItemCount).Single(n => view.GetItemAttributes(n).GetText(XSharp.RT.Functions.String2Symbol("Number")) == number);

    /// <summary>
    /// In the Midafen window as the client opens it, a system with a component chosen in the list and copied from
    /// the list's menu (1229) gives a new system with a copy of the component; the source system keeps its own.
    /// </summary>
    [Fact]
    public void A_system_chosen_in_the_list_is_copied_with_its_components_from_the_list_s_menu()
    {
        InMidafen("2965", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QA65', 'Damper') ON CONFLICT DO NOTHING", new ParamDictionary());
            var system = NewSystem(project, "2965");
            var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QA65"];
            new TdbSystemLevelItemFactory().CreateChildComponent(system, project, type, "Fire damper");
            var (window, tree, list) = Start();
            Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(system.ParentStrId)));
            Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, system.Number)));

            VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYYES;
            var menu = Open<_Menu>(list, ((ContextMenu)list.ListView.ContextMenu).Menu);
            Assert.True(menu.IsItemEnabled(1229));
            Command(list, menu, 1229);

            var components = executer.ExecuteQuery("SELECT s.id, c.name FROM tdb_system s JOIN tdb_component c ON c.system = s.id WHERE s.project_id = @p ORDER BY s.id",
                new ParamDictionary { { "p", "2965" } }).Select(r => ((int)r["id"], (string)r["name"])).ToList();
            Assert.Equal(2, components.Count);
            Assert.Equal((system.ID, "Fire damper"), components[0]);
            Assert.NotEqual(system.ID, components[1].Item1);
            Assert.Equal("Fire damper", components[1].Item2);
        });
    }
    /// <summary>
    /// A search saved in the Midafen search (1292) is kept under the TDB manager's saved-search type; the view
    /// opened again offers it on its search button's drop-down, and the search chosen there lists the system it finds.
    /// </summary>
    [Fact]
    public void A_search_saved_in_the_Midafen_search_is_offered_on_its_drop_down_and_lists_what_it_finds()
    {
        InMidafen("2966", (executer, _) =>
        {
            // The legacy login's user is the database user, whose saved searches are listed.
            var user = new Domain.User((string)executer.ExecuteScalar("SELECT current_user::text", new ParamDictionary()), new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { TdbRights = PermissionLevel.Write, EquipmentRights = PermissionLevel.Write }; // the drop-down's group (3)
            var appData = new AppData(executer, "localhost", "galtenix_test", user);
            appData.InitActions();
            var project = new NoRegistryProject("2966", appData, executer);
            GALTENIX.WpfAppController.InitLegacyManagers(project);
            project.WindowCacheProvider = new NoWindowCaches { MidafenWindowCache = new Domain.DynGui.WindowCache("Midafen", true) };
            project.TdbManager = new NoRegistryTdbManager(project);
            ProjectBase.CurrentInstance = project;
            var system = NewSystem(project, "2966");
            try
            {
                var (window, _, _) = Start();
                string? savedEntry = null;
                VO.DialogWindow.Answer = dialog =>
                {
                    var edits = Controls<VO.SingleLineEdit>(dialog).ToList();
                    if (dialog is DynamicGUIDialog) // the name asked for
                    {
                        edits.Single().TextValue = "Systems-J020";
                        Controls<VO.PushButton>(dialog).Single(b => b.NameSym.ToString() == "OKBUTTON").Click();
                        return;
                    }
                    var field = Controls<VO.ComboBox>(dialog).ElementAt(1); // the row's field, below the saved filters
                    field.CurrentItemNo = field.FindItem(global::Languages.Language.GetLang("LANG_NAME"), true);
                    dialog.ListBoxSelect(new VO.ControlEvent(field));
                    Controls<VO.SingleLineEdit>(dialog).Last().TextValue = system.Name;
                    ((VO.PushButton)dialog.GetControl("SaveFilter")).Click();
                    var saved = Controls<VO.ComboBox>(dialog).First(); // the saved filters, its new entry chosen
                    savedEntry = saved.GetItem(saved.CurrentItemNo);
                    ((VO.PushButton)dialog.GetControl("Cancel")).Click();
                };
                Command(window, (VO.Menu)window.Menu, 1292);
                Assert.Equal("Systems-J020", savedEntry);
                Assert.Equal("Tdb", executer.ExecuteScalar("SELECT type FROM report_saved WHERE name = 'Systems-J020'", new ParamDictionary()));

                var (again, _, list) = Start();
                var dropDown = (SearchDropDownMenu)__Usual.ToObject(((_DropDownToolBar)again.ToolBar).__GetButtonDropDownMenu(again.ToolBar.Handle(), 1292));
                Command(again, (VO.Menu)again.Menu, dropDown.Menu.GetItemID("SAVEDSEARCH"));
                Assert.Equal(1, Row(list.ListView, system.Number));
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM report_saved WHERE name = 'Systems-J020'", new ParamDictionary());
            }
        });
    }

    /// <summary>The values shown on a flat flag page (its flags' panels).</summary>
    private static string[] FlatValues(FlatFlagWindow page) => ((__Array)typeof(FlatFlagWindow).GetField("aSubWindows", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(page)!)
        .SelectMany(u => Controls<VO.SingleLineEdit>((VO.Window)__Usual.ToObject(u))).Select(e => e.TextValue.ToString()).ToArray();

    /// <summary>
    /// The Midafen window's 1390 opens the systems and components update; its file button takes the file the stand-in's
    /// file dialog gives, then asks through WPF's MessageBox (not here): the test goes on as a Yes does
    /// (Support/ExcelUpdater). Start renames the system and the component found by their numbers.
    /// </summary>
    [Fact]
    public void The_update_from_an_excel_file_renames_the_system_and_the_component_found_by_their_numbers()
    {
        InMidafen("2969", (executer, project) =>
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_component_classification (classification, name) VALUES ('QA69', 'Pump') ON CONFLICT DO NOTHING", new ParamDictionary());
            project.User.TdbRights = PermissionLevel.FullAccess; // a project admin: systems are editable for them
            var system = NewSystem(project, "2969");
            var type = (TdbComponentClassificationRecord)((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable()["QA69"];
            var component = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, type, "Circulation pump");
            var file = Path.Combine(Path.GetTempPath(), "systems-64-" + System.Guid.NewGuid() + ".xlsx");
            PurchaseTabArticleTests.WriteWorkbook(file, "Systems", 1, new object?[] { global::Languages.Language.GetLang("LANG_MIDAFEN_CLASSIFICATION_NUMBER"), global::Languages.Language.GetLang("LANG_NAME") },
                new object?[] { system.Number, "Supply air" }, new object?[] { component.Number, "Main pump" });
            try
            {
                VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYOKAY;
                var (window, _, _) = Start();
                LegacyDialog.Open(() => Command(window, (VO.Menu)window.Menu, 1390), dialog =>
                {
                    var update = (SystemAndComponentImporterDialog)dialog;
                    ExcelUpdater.ChooseFileAnsweringYes(update, file);
                    ExcelUpdater.PressStart(update);
                });

                Assert.Equal("Supply air, Main pump", executer.ExecuteScalar("SELECT (SELECT name FROM tdb_system WHERE id = @s) || ', ' || (SELECT name FROM tdb_component WHERE id = @c)",
                    new ParamDictionary { { "s", system.ID }, { "c", component.ID } }));
            }
            finally
            {
                File.Delete(file);
            }
        });
    }

    /// <summary>
    /// A component whose classification has no view shows its values on its specification page (SPEC); a view type
    /// chosen in the Midafen window's view filter (the box on its toolbar) while a component is shown leaves on that page
    /// the elements of its classification's view that tdb_user_view keeps for the chosen type.
    /// </summary>
    [Fact]
    public void A_view_type_chosen_in_the_view_filter_reaches_the_components_specification_page()
    {
        InMidafen("2967", (executer, project) =>
        {
            var cache = new Domain.DynGui.WindowCache("Midafen", true);
            var flag = cache.CreateFlag();
            (flag.FlagNo, flag.Label, flag.Placement) = ("2967", "Pump", "spec");
            var group = flag.CreateGroup();
            group.GroupNo = "1";
            foreach (var (no, label) in new[] { ("1", "Head"), ("2", "Flow") })
            {
                var element = group.CreateGroupElement();
                element.GroupElementNo = no;
                var field = element.CreateField();
                (field.FieldNo, field.Label, field.Type) = ("1", label, Infrastructure.FieldDataType.Text);
            }
            executer.ExecuteNonQuery("INSERT INTO tdb_flag (flag_no, placement) VALUES ('2967', 'spec'); INSERT INTO tdb_group (flag_no, group_no) VALUES ('2967', '1'); " +
                "INSERT INTO tdb_group_element (flag_no, group_no, group_element_no) VALUES ('2967', '1', '1'), ('2967', '1', '2'); " +
                "INSERT INTO tdb_field (flag_no, group_no, group_element_no, field_no) VALUES ('2967', '1', '1', '1'), ('2967', '1', '2', '1'); " +
                "INSERT INTO tdb_user_view_type (type) VALUES ('Drift2967'), ('Bygg2967'); " +
                "INSERT INTO tdb_user_view (flag_no, group_no, group_element_no, type) VALUES ('2967', '1', '1', 'Drift2967'), ('2967', '1', '2', 'Bygg2967'); " +
                "INSERT INTO tdb_component_classification_view_type (type) VALUES ('Pump2967'); " +
                "INSERT INTO tdb_component_classification_view (flag_no, group_no, group_element_no, type) VALUES ('2967', '1', '1', 'Pump2967'), ('2967', '1', '2', 'Pump2967'); " +
                "INSERT INTO tdb_component_classification (classification, name) VALUES ('QA67', 'Pump'), ('QB67', 'Tank') ON CONFLICT DO NOTHING; " +
                "UPDATE tdb_component_classification SET view_type = 'Pump2967' WHERE classification = 'QA67'", new ParamDictionary());
            try
            {
                var system = NewSystem(project, "2967");
                var types = ((TdbManager)project.TdbManager).GetComponentClassificationRecordsHashTable();
                var tank = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, (TdbComponentClassificationRecord)types["QB67"], "Expansion tank");
                var pump = new TdbSystemLevelItemFactory().CreateChildComponent(system, project, (TdbComponentClassificationRecord)types["QA67"], "Circulation pump");
                executer.ExecuteNonQuery("INSERT INTO tdb_data_component (component_id, flag_no, group_no, group_element_no, field_no, text_data) " +
                    "VALUES (@t, '2967', '1', '1', '1', '80 l'), (@p, '2967', '1', '1', '1', '12 m'), (@p, '2967', '1', '2', '1', '3 m3/h')", new ParamDictionary { { "t", tank.ID }, { "p", pump.ID } });
                project.WindowCacheProvider = new NoWindowCaches { MidafenWindowCache = cache };
                var (window, tree, list) = Start();
                Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(system.ParentStrId)));
                foreach (var n in Enumerable.Range(1, list.ListView.ItemCount)) list.ListView.SelectItem(n, false);
                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, tank.Number)));
                var tab = Assert.IsType<TdbComponentTabWindow>(__Usual.ToObject(window.GetPaneClient(3)));
                ChooseTab(tab, "SPEC");
                var spec = (TdbComponentDataWindow)__Usual.ToObject(tab.TabControl.GetTabPage(XSharp.RT.Functions.String2Symbol("SPEC")));
                Assert.Contains("80 l", FlatValues(spec));

                list.ListView.SelectItem(Row(list.ListView, tank.Number), false);
                Assert.True((bool)list.ListView.SelectItem(Row(list.ListView, pump.Number)));
                Assert.Equal(new[] { "12 m", "3 m3/h" }, FlatValues(spec));
                var box = Controls<VO.ComboBox>(window).Single(c => c.FindItem("Drift2967", true) > 0);
                box.CurrentItemNo = box.FindItem("Drift2967", true);
                window.ListBoxSelect(new VO.ControlEvent(box));

                spec = (TdbComponentDataWindow)__Usual.ToObject(((TdbComponentTabWindow)__Usual.ToObject(window.GetPaneClient(3))).TabControl.GetTabPage(XSharp.RT.Functions.String2Symbol("SPEC")));
                Assert.Equal(new[] { "12 m" }, FlatValues(spec));
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_user_view_type WHERE type IN ('Drift2967', 'Bygg2967'); DELETE FROM tdb_flag WHERE flag_no = '2967'; " +
                    "DELETE FROM tdb_data_component WHERE flag_no = '2967'; UPDATE tdb_component_classification SET view_type = NULL WHERE classification = 'QA67'; " +
                    "DELETE FROM tdb_component_classification_view_type WHERE type = 'Pump2967'", new ParamDictionary());
            }
        });
    }

    /// <summary>
    /// A view type chosen in the Midafen window's view filter adds a list column for each field of its elements; two
    /// systems whose ids and field numbers run together alike (system n with flag 12994, system n1 with flag 2994)
    /// each show their own value.
    /// </summary>
    [Fact]
    public void A_view_type_chosen_in_the_view_filter_shows_each_system_s_own_value_in_the_system_list()
    {
        InMidafen("2994", (executer, project) =>
        {
            var cache = new Domain.DynGui.WindowCache("Midafen", true);
            foreach (var (flagNo, label) in new[] { ("12994", "Supply"), ("2994", "Exhaust") })
            {
                var flag = cache.CreateFlag();
                (flag.FlagNo, flag.Label, flag.Placement) = (flagNo, "Air", "system");
                var group = flag.CreateGroup();
                group.GroupNo = "1";
                var element = group.CreateGroupElement();
                (element.GroupElementNo, element.Label) = ("1", label);
                var field = element.CreateField();
                (field.FieldNo, field.Label, field.Type) = ("1", label, Infrastructure.FieldDataType.Text);
                executer.ExecuteNonQuery("INSERT INTO tdb_flag (flag_no, placement) VALUES (@f, 'system'); INSERT INTO tdb_group (flag_no, group_no) VALUES (@f, '1'); " +
                    "INSERT INTO tdb_group_element (flag_no, group_no, group_element_no) VALUES (@f, '1', '1'); INSERT INTO tdb_field (flag_no, group_no, group_element_no, field_no) VALUES (@f, '1', '1', '1'); " +
                    "INSERT INTO tdb_user_view_type (type) VALUES ('Air2994') ON CONFLICT DO NOTHING; INSERT INTO tdb_user_view (flag_no, group_no, group_element_no, type) VALUES (@f, '1', '1', 'Air2994')", new ParamDictionary { { "f", flagNo } });
            }
            try
            {
                var classification = new TdbSystemClassification(0, "Ventilation", project) { Number = "2994" };
                Assert.True(classification.Save());
                var first = ((TdbManager)project.TdbManager).CreateNewSystem("Ventilation", classification, classification.ID);
                var second = ((TdbManager)project.TdbManager).CreateNewSystem("Ventilation", classification, classification.ID);
                executer.ExecuteNonQuery("UPDATE tdb_system SET id = @id * 10 + 1 WHERE id = @second; INSERT INTO tdb_data_system (system_id, flag_no, group_no, group_element_no, field_no, text_data) " +
                    "VALUES (@id, '12994', '1', '1', '1', '2400 m3/h'), (@id * 10 + 1, '2994', '1', '1', '1', '1800 m3/h')", new ParamDictionary { { "id", first.ID }, { "second", second.ID } });
                project.WindowCacheProvider = new NoWindowCaches { MidafenWindowCache = cache };
                var (window, tree, list) = Start();
                Assert.True(tree.TreeView.SelectItem(XSharp.RT.Functions.String2Symbol(first.ParentStrId)));
                var box = Controls<VO.ComboBox>(window).Single(c => c.FindItem("Air2994", true) > 0);
                box.CurrentItemNo = box.FindItem("Air2994", true);
                window.ListBoxSelect(new VO.ControlEvent(box));

                string Shown(TdbSystem system, string caption) => list.ListView.GetItemAttributes(Row(list.ListView, system.Number))
                    .GetText(Enumerable.Range(1, list.ListView.ColumnCount).Select(n => list.ListView.GetColumn(n)).Single(c => c.Caption == caption).NameSym);
                Assert.Equal(("2400 m3/h", "1800 m3/h"), (Shown(first, "Supply"), Shown(second, "Exhaust")));
            }
            finally
            {
                executer.ExecuteNonQuery("DELETE FROM tdb_user_view_type WHERE type = 'Air2994'; DELETE FROM tdb_data_system WHERE flag_no IN ('2994', '12994'); DELETE FROM tdb_flag WHERE flag_no IN ('2994', '12994')", new ParamDictionary());
            }
        });
    }
}
