using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModels;
using Desktop.DynGui.ViewModels;


namespace Desktop.Rooms.FunctionProgram
{
    public class FunctionProgramDynUIViewModel : DynGuiControlViewModel<ProjectEntity>
    {
        private readonly IFieldDataManagerFactory fieldDataManagerFactory;
        private IFieldDataManager fieldDataManager;

        public FunctionProgramDynUIViewModel(IFieldDataManagerFactory fieldDataManagerFactory, DynGuiModel model) : base(model)
        {
            this.fieldDataManagerFactory = fieldDataManagerFactory;
        }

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
        }

        public void SelectFlag(Flag flag)
        {

        }
    }
}
