/*
 * Toolbar command that reads a JSON file chosen by the user and stores its text as the RDL of a
 * new report. The report is shared, not built in, and has ParentId 0. Saving is done through the
 * report persister, handed as a delegate to the scope's add action. The command can run only when
 * ReportLevel is the focused entity type and the selected level is missing or not built in. The
 * constructor makes that check re-run on report changes, level selection changes and focus
 * changes. No minimum permissions are required.
 */
using System.Linq;
using Desktop.Common.Commands;
using Domain;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Dialogs;
using Infrastructure.ORM.Persistence;
using Languages;

namespace Desktop.Reports.Toolbar.ToolbarCommands
{
    using Report = Domain.Report;
    public class AddRdlReportCommand : DesktopCommand
    {
        private readonly IOpenFileDialogService openFileDialogService;
        private readonly IDbItemPersisterFactory persisterFactory;

        public AddRdlReportCommand(Mediator scope, IOpenFileDialogService openFileDialogService, IDbItemPersisterFactory persisterFactory) : base(scope)
        {
            this.openFileDialogService = openFileDialogService;
            this.persisterFactory = persisterFactory;
            RefreshCanExecuteWhenItemChange<Report>();
            RefreshCanExecuteWhenSelectionChange<ReportLevel>();
            RefreshCanExecuteWhenFocusChange();
        }

        public override string Title => "Add RDL report";

        protected override System.Collections.Generic.IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            return new System.Collections.Generic.List<IStaticPermissionCheck>();
        }

        protected override bool CanExecuteCore(object parameter)
        {
            // The focus check comes first, so a level selection alone does not enable the command.
            if (Scope.Focus.GetFocusedEntityType() != typeof(ReportLevel))
                return false;

            var selectedReportLevel = Scope.For<ReportLevel>().Selection.Get().FirstOrDefault();
            // With no level selected the command stays enabled; only a built-in level blocks it.
            return selectedReportLevel == null || selectedReportLevel.BuiltIn == false;
        }

        protected override void ExecuteCore(object parameter)
        {
            var openFileDialogArgs = new OpenFileDialogArgs
            {
                Filter = $@"RDL |*.json|{Language.GetLang("LANG_ALL_FILES")} (*.*) | *.*",
                MultiSelect = false
            };

            var fileDialogResult = openFileDialogService.OpenFileDialog(openFileDialogArgs);
            // A dismissed dialog (null result) or a false result leaves without creating anything.
            if (!fileDialogResult.Result.HasValue || !fileDialogResult.Result.Value)
            {
                return;
            }

            // Only the first file is read; the dialog is single-select, and file read errors
            // propagate.
            var dataSourceQueryJson = System.IO.File.ReadAllText(fileDialogResult.FileNames.First());

            var rdlReport = new Report
            {
                Name = "RDL report",
                Module = "room",
                Shared = true,
                BuiltIn = false,
                StaticChoices = string.Empty,
                Rdl = dataSourceQueryJson,
                ParentId = 0
            };

            // The new report and a save callback are handed to the scope's add action.
            Scope.For<Report>().Add.Execute(rdlReport, report => SaveReport(report));
        }

        private bool SaveReport(Report rdlReport)
        {
            // Returns the persister's result for saving the report.
            return persisterFactory.Get<Report>().Save(rdlReport);
        }
    }
}
