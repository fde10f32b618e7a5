/*
 * Backs a dockable pane that shows one group of the function data model as an editable form for
 * the selected project. The constructor subscribes to project and room-level selection changes on
 * the mediator; the project handler remembers the first selected project and loads it into the
 * current form view model. Setting SelectedGroup rebuilds the form view model around a model
 * holding just that group, then loads the remembered project if there is one. Room-level selection
 * changes are received but do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Desktop.DynGui.ViewModels;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Frontend.WPF.ViewModel;
using Frontend.WPF.ViewModels;
using Languages;
using Group = Domain.DynGui.Group;

namespace Desktop.Rooms.FunctionProgram
{
    public class FunctionProgramViewModel : ViewModel, IPaneViewModel
    {
        private readonly Mediator scope;
        private readonly IFieldDataManagerFactory fieldDataManagerFactory;
        private readonly ITitleHandler titleHandler;
        private readonly DynGuiModel dynUi;

        private FunctionProgramDynUIViewModel dynUiVm;
        private object currentSelection;
        private Group selectedGroup;


        public FunctionProgramViewModel(Mediator scope, IFieldDataManagerFactory fieldDataManagerFactory,
            ITitleHandler titleHandler, IDynGuiModelProvider dynUIProvider)
        {
            this.scope = scope;
            this.fieldDataManagerFactory = fieldDataManagerFactory;
            this.titleHandler = titleHandler;

            // Starts with an empty model so DynUiVm is not null before any group is chosen, which
            // lets project selections reach LoadProject from the start.
            this.DynUiVm = new FunctionProgramDynUIViewModel(this.fieldDataManagerFactory, new DynGuiModel());
            dynUi = dynUIProvider.FunctionDataModel;

            this.scope.For<ProjectEntity>().Selection.Changed.After += OnProjectEntitySelectionChanged;
            this.scope.For<RoomLevel>().Selection.Changed.After += OnRoomLevelSelectionChanged;
        }


        public FunctionProgramDynUIViewModel DynUiVm {
            get => dynUiVm;
            set => SetProperty(ref dynUiVm, value);
        }
        public object CurrentEntity => currentSelection;

        public IList<Flag> Flags => dynUi.Flags;

        /// <summary>
        /// Builds a new flattened list on every read, holding the groups of every flag in flag
        /// order.
        /// </summary>
        public IList<Group> Groups => dynUi.Flags.SelectMany(f => f.Groups).ToList();

        public Group SelectedGroup {
            get => selectedGroup;
            set {
                if (value == null)
                {
                    // With no form view model, the project handler only stores the selection; it
                    // is loaded once a group is chosen again.
                    DynUiVm = null;
                }
                else
                {
                    // Wraps the group in a fresh flag and model, so the form draws only this group
                    // under its own flag.
                    var flag = new Flag(value.Flag.DynGuiFlag);
                    flag.Groups.Add(value);
                    DynGuiModel model = new DynGuiModel();
                    model.Flags.Add(flag);
                    // Draws the group without its frame; this changes the passed group object
                    // itself.
                    value.IsFramed = false;
                    DynUiVm = new FunctionProgramDynUIViewModel(fieldDataManagerFactory, model);
                    // Loads the last selected project so the new form shows its values at once; if
                    // none has been selected, the form stays empty until a project selection
                    // arrives.
                    if (currentSelection is ProjectEntity project)
                    {
                        DynUiVm.LoadProject(project);
                    }
                }
                // Runs after DynUiVm is replaced, so listeners of SelectedGroup already find the
                // new form view model.
                SetProperty(ref selectedGroup, value);
            }
        }

        public IView View => new FunctionProgramView {DataContext = this};
        public Title Title => titleHandler.Title;
        public string SerializationTag => "FunctionProgram";
        public bool CanClosePane => true;

        public bool IsPaneVisible { get; set; }
        public PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Right;
        public Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default)
        {
            // The pane always agrees to close and has nothing to save or cancel.
            return Task.FromResult(true);
        }

        public bool CanFocus()
        {
            return true;
        }

        public Task OnFocusedAsync(CancellationToken cancellationToken = default)
        {
            return Task.CompletedTask;
        }
        public void OnIsVisibleChanged()
        {
        }

        protected override void OnInitializing()
        {
            this.titleHandler.Configure(Language.GetLang("LANG_FUNCTION_PROGRAM"),
                SupportsMultiSelection.Single,
                TitleType.ModelName);
        }

        private void OnRoomLevelSelectionChanged(IReadOnlyCollection<RoomLevel> obj)
        {
        }

        private void OnProjectEntitySelectionChanged(IReadOnlyCollection<ProjectEntity> project)
        {
            // Only the first entity of a multi-selection is used; an empty selection sets this to
            // null and leaves the form showing the previous project.
            currentSelection = project.FirstOrDefault();
            if (DynUiVm != null && currentSelection is ProjectEntity selected)
            {
                DynUiVm.LoadProject(selected);
            }
        }
    }
}
