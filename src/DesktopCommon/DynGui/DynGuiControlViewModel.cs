/*
 * Abstract base for view models that hold the state a DynGui control binds: the field data
 * managers, the ids being edited, the binder and the view filter. Derived classes supply the
 * labels, the read-only state and the load, save and ask-to-save steps.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Domain;
using Domain.Services.DynGUI;
using Frontend.WPF.ViewModel;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    public abstract class DynGuiControlViewModel : ViewModelBase
    {
        protected DynGuiControlViewModel(IEnumerable<string> flagNumbers)
        {
            FieldDataManagers = new List<IFieldDataManager>();
            FlagNumbers = flagNumbers;
            VOItems = new ObservableCollection<int>();
        }

        public abstract bool IsReadOnly { get; }
        public abstract string EntityDataLabel { get; }
        public abstract string Label { get; }

        #region Methods

        public FieldDataBinder FieldDataBinder { get; set; }

        public IList<IFieldDataManager> FieldDataManagers { get; protected set; }
        
        public IViewFilter ViewFilter { get; protected set; }

        public IList<int> VOItems { get; set; }

        /// <summary>
        /// Set once in the constructor from the caller's sequence; derived classes can read it but
        /// cannot replace it.
        /// </summary>
        protected IEnumerable<string> FlagNumbers { get; private set; }
        
        public abstract void Save();

        public abstract void Load();

        public abstract void AskToSave();

        #endregion Methods
    }
}
