/*
 * The base dialog model shared by IFC synchronization dialogs. It holds the two direction flags,
 * whose setters raise a change for CanOk, so OK is enabled only when at least one direction is
 * chosen. OkCommand calls the subclass's Execute. It also reports progress: StartProgress resets
 * the counters, Step advances by one, and each update recomputes a percentage, notifies it, and
 * calls WpfUtil.DoEvents at background priority.
 */
using System.Windows.Threading;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.Utils;
using Frontend.WPF.ViewModel;
using Infrastructure;

namespace Desktop.Ifc.Dialogs
{
    public abstract class SynchronizeWithIfcViewModel : ViewModelBase<SynchronizeWithIfcView>, IProgressNotifier
    {
        private bool updateGaltenix;
        private bool updateModel;
        private int currentStep;
        private int totalSteps;

        protected SynchronizeWithIfcViewModel(SynchronizeWithIfcView view) : base(view)
        {
            OkCommand = new DelegateCommand(Execute);
        }

        protected abstract void Execute();

        /// <summary>
        /// This has no backing field; its change notice comes from the UpdateGaltenix and
        /// UpdateModel setters.
        /// </summary>
        public bool CanOk => UpdateGaltenix || UpdateModel;

        public string ConfigName { get; set; }

        public DelegateCommand OkCommand { get; }

        public int Progress { get; set; }

        public bool UpdateGaltenix 
        {
            get 
            {
                return updateGaltenix;
            }
            set
            {
                updateGaltenix = value;
                Notify("CanOk");
            }
        }

        public bool UpdateModel 
        {
            get 
            {
                return updateModel;
            }
            set
            {
                updateModel = value;
                Notify("CanOk");
            }
        }

        public void StartProgress(int numberOfSteps)
        {
            totalSteps = numberOfSteps;
            currentStep = 0;
            SetProgress();
        }

        public void Step()
        {
            currentStep++;
            SetProgress();
        }

        private void SetProgress()
        {
            // With zero steps nothing is updated, which avoids a division by zero, and Progress
            // keeps its previous value.
            if (totalSteps == 0)
            {
                return;
            }
            // The percentage is rounded to an integer. For example, 1 of 3 gives 33.33 and shows
            // 33, while 2 of 3 gives 66.67 and shows 67.
            Progress = System.Convert.ToInt32((currentStep * 100.0) / totalSteps);
            Notify("Progress");
            WpfUtil.DoEvents(DispatcherPriority.Background);
        }
    }
}
