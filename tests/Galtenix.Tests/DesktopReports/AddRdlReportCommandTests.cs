using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Reports.Toolbar.ToolbarCommands;
using Domain;
using Domain.Services;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Dialogs;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Ninject;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopReports
{
    /// <summary>
    /// Adding an RDL report from a JSON file, through 006's toolbar command, saved on the test
    /// database with the program's persister.
    /// </summary>
    public sealed class AddRdlReportCommandTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
        private readonly string file = Path.GetTempFileName();
        private readonly StandardKernel kernel = new();

        public AddRdlReportCommandTests() => executer.BeginTransaction();

        public void Dispose()
        {
            kernel.Dispose();
            executer.Dispose();
            File.Delete(file);
        }

        private sealed class FileChooser(bool? result, string fileName) : IOpenFileDialogService
        {
            public OpenFileDialogArgs Args { get; private set; }

            public OpenFileDialogResult OpenFileDialog(OpenFileDialogArgs args)
            {
                Args = args;
                return new OpenFileDialogResult(result, new[] { fileName });
            }
        }

        /// <summary>The command as the shell makes it: through the command factory of the container.</summary>
        private AddRdlReportCommand Command(Mediator scope, IOpenFileDialogService chooser)
        {
            kernel.Load(new DesktopCommonModule(), new DomainServicesModule(), new OrmNinjectModule());
            kernel.Bind<ISqlExecuter>().ToConstant(executer);
            kernel.Bind<Mediator>().ToConstant(scope);
            kernel.Bind<IOpenFileDialogService>().ToConstant(chooser);
            return kernel.Get<ICommandFactory>().Create<AddRdlReportCommand>();
        }

        private long Count(string rdl) =>
            Convert.ToInt64(executer.ExecuteScalar($"SELECT count(*) FROM report WHERE rdl = '{rdl}'", null));

        [Fact]
        public void The_chosen_files_json_is_saved_as_a_shared_room_report_and_announced()
        {
            const string json = "{\"dataSource\":\"rooms\",\"query\":\"$top=10\"}";
            File.WriteAllText(file, json);
            var scope = new Mediator("reports");
            scope.Focus.Set<object, ReportLevel>();
            var added = new List<Report>();
            scope.For<Report>().Add.After.AddHandler((List<Report> items) => added.AddRange(items));
            var chooser = new FileChooser(true, file);

            var command = Command(scope, chooser);
            Assert.True(command.CanExecute(null));
            command.Execute(null);

            Assert.False(chooser.Args.MultiSelect);
            var report = Assert.Single(added);
            Assert.Equal(json, report.Rdl);
            Assert.Equal(1, Count(json));
            Assert.Equal(1L, Convert.ToInt64(executer.ExecuteScalar(
                $"SELECT count(*) FROM report WHERE id = {report.Id} AND module = 'room' AND shared AND NOT built_in AND name = 'RDL report'", null)));
        }

        [Fact]
        public void Nothing_is_added_when_the_file_choice_is_cancelled_or_the_focus_is_elsewhere_or_the_level_is_built_in()
        {
            File.WriteAllText(file, "{\"cancelled\":true}");
            var scope = new Mediator("reports");
            var command = Command(scope, new FileChooser(null, file));

            // Not offered while no report level list has the focus.
            Assert.False(command.CanExecute(null));

            scope.Focus.Set<object, ReportLevel>();
            command.Execute(null);
            Assert.Equal(0, Count("{\"cancelled\":true}"));

            // A built-in report level takes no new reports.
            scope.For<ReportLevel>().Selection.Set(new ReportLevel { BuiltIn = true });
            Assert.False(command.CanExecute(null));
        }
    }
}
