/*
 * A desktop command that opens the IFC synchronization dialog for occurrences and then raises
 * after-edit notifications through the mediator scope. Whether it can run is rechecked when the
 * occurrence selection or items change, and it only needs read rights on equipment or on the model
 * store. Execution does nothing unless an IFC data source is connected. Each run builds a fresh
 * view model through the factory, and if the current selection offers no filter option, an error
 * box is shown instead of the dialog. After a confirmed dialog, edit events fire for the linked
 * database occurrences, the linked external elements, or both, depending on the directions the
 * user chose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Commands;
using Desktop.Ifc.Dialogs;
using Domain;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Model;
using Integration.Ifc;
using Languages;

namespace Desktop.Ifc.Commands
{
    public class SynchronizeOccurrencesWithIfcCommand : DesktopCommand
    {
        private readonly IUserPermission permission;
        private readonly IFrontendExternalDataSourceRegistry externalDataSourceProvider;
        private readonly IDialogHelper dialogHelper;
        private readonly Func<SynchronizeOccurrencesWithIfcViewModel> getVm;
        private readonly IMessageBoxService messageBoxService;

        public SynchronizeOccurrencesWithIfcCommand(
            Mediator scope, 
            IDialogHelper dialogHelper, 
            Func<SynchronizeOccurrencesWithIfcViewModel> getVm,
            IMessageBoxService messageBoxService,
            IUserPermission permission,
            IFrontendExternalDataSourceRegistry externalDataSourceProvider) : base(scope)
        {
            this.dialogHelper = dialogHelper;
            this.getVm = getVm;
            this.messageBoxService = messageBoxService;
            this.permission = permission;
            this.externalDataSourceProvider = externalDataSourceProvider;

            RefreshCanExecuteWhenSelectionChange<Occurrence>();
            RefreshCanExecuteWhenItemChange<Occurrence>();
        }

        public override string Title => Language.GetLang("LANG_IFC_SYNC");

        protected override bool CanExecuteCore(object parameter)
        {
            // Either right is enough. The selection is not checked here, so an empty selection is
            // only caught later, in ExecuteCore.
            return permission.EquipmentRights.HasReadPermission() ||
                   permission.ModelStoreRights.HasReadPermission();
        }

        protected override void ExecuteCore(object parameter)
        {
            // This check must come before getVm, because the view model's constructor reads the
            // current data source and asks it for an occurrence handler.
            if(! externalDataSourceProvider.IsConnected || ! (externalDataSourceProvider.GetCurrent() is IIfcDataSource))
            {
                return;
            }

            // A new view model on each run means its filter options are built from the selection
            // as it is at this moment.
            SynchronizeOccurrencesWithIfcViewModel vm = getVm.Invoke();
            // Filters is empty when no articles, systems or occurrences are selected, so there
            // would be nothing to synchronize.
            if (!vm.Filters.Any())
            {
                messageBoxService.Inform(Language.GetLang("LANG_NO_OR_INVALID_SELECTION"), Language.GetLang("LANG_ERROR"));
                return;
            }

            // The fallback to an empty string keeps the title non-null if the language lookup
            // yields null.
            dialogHelper.ShowModal(vm.View, vm, Language.GetLang("LANG_IFC_SYNC") ?? "");
            // DialogResult is set to true at the end of the view model's Execute, which also sets
            // Match. Match is read below only in that case.
            if(vm.DialogResult)
            {
                if(vm.UpdateGaltenix)
                {
                    // Announces edits for the database-side occurrence of every linked pair,
                    // whether or not the sync of that pair completed.
                    Scope.For<Occurrence>().Edit.FireAfter(
                        vm.Match.Linked.Select(l => l.GaltenixItem));
                }

                if(vm.UpdateModel)
                {
                    Scope.For<IExternalItem>().Edit.FireAfter(
                        vm.Match.Linked.Select(l => l.ExternalElement));
                }
            }
        }

        /// <summary>
        /// There is no static permission gate, so enablement rests entirely on CanExecuteCore.
        /// </summary>
        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            return EmptyPermissionChecks;
        }
    }
}
