using System.Collections.Generic;
using System.Windows.Input;
using Desktop.Common.DynGui;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModels;
using Desktop.DynGui.ViewModels;
using Frontend.Infrastructure.Commands;


namespace Desktop.Rooms.FunctionProgram
{
    public class FunctionProgramDynUIViewModel : DynGuiControlViewModel<ProjectEntity>
    {
        private readonly IFieldDataManagerFactory fieldDataManagerFactory;
        private IFieldDataManager fieldDataManager;
        private IList<IFieldDataManager> fieldDataManagers = new List<IFieldDataManager>();
        private IList<int> voItems = new List<int>();

        public FunctionProgramDynUIViewModel(IFieldDataManagerFactory fieldDataManagerFactory, DynGuiModel model) : base(model)
        {
            this.fieldDataManagerFactory = fieldDataManagerFactory;
            WindowCache = new WindowCache(string.Empty, false);
            foreach (var flag in model.Flags)
            {
                var flagCache = new FlagCache(WindowCache, flag.Name, flag.FlagNumber, true, 0, null);
                foreach (var group in flag.Groups)
                    flagCache.AddGroup(group.GroupCache);
                WindowCache.AddFlag(flagCache);
            }
            SaveCommand = new DelegateCommand(() => FieldDataBinder?.Save());
        }

        /// <summary>The form the view's DynGuiControl draws: the flags and groups of the model.</summary>
        public WindowCache WindowCache { get; }

        /// <summary>The loaded project's manager, for the DynGuiControl (empty until a project is loaded).</summary>
        public IList<IFieldDataManager> FieldDataManagers {
            get => fieldDataManagers;
            private set => SetProperty(ref fieldDataManagers, value);
        }

        /// <summary>The control's item ids: the manager's ItemId once a project is loaded.</summary>
        public IList<int> VOItems {
            get => voItems;
            private set => SetProperty(ref voItems, value);
        }

        /// <summary>Set by the DynGuiControl when it binds the values to the drawn fields.</summary>
        public FieldDataBinder FieldDataBinder { get; set; }

        /// <summary>Writes the form's values into the project's manager and saves them.</summary>
        public ICommand SaveCommand { get; }

        public override bool IsReadOnly => false;

        public IFieldDataManager FieldDataManager {
            get => fieldDataManager;
            private set => SetProperty(ref fieldDataManager, value);
        }

        public override string EntityDataLabel { get; }
        public override string Label { get; }
        public override void Load()
        {

        }

        /// <summary>
        /// Each call builds a new manager from the factory, replacing the previous one and raising
        /// a property change.
        /// </summary>
        public void LoadProject(ProjectEntity project) {
            // The cast requires the factory to return the project-level FieldDataManager generic
            // over ProjectFieldData and FunctionProgramDataProject; another type throws
            // InvalidCastException.
            var generateProjectFieldDataManager = (FieldDataManager<ProjectEntity, ProjectFieldData, FunctionProgramDataProject>)fieldDataManagerFactory.GetFunctionProgramProjectFieldDataManager(DynGuiModel);
            // Data is loaded before the property is assigned, so bindings never see a manager that
            // has not read the project.
            generateProjectFieldDataManager.LoadFrom(project);
            FieldDataManager = generateProjectFieldDataManager;
            FieldDataManagers = new List<IFieldDataManager> { generateProjectFieldDataManager };
            VOItems = new List<int> { generateProjectFieldDataManager.ItemId };
        }

        public void SelectFlag(Flag flag)
        {

        }
    }
}
