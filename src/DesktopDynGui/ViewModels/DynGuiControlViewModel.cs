using Domain.DynGui;
using Frontend.WPF.ViewModels;

namespace Desktop.DynGui.ViewModels
{
    /// <summary>
    /// Base of the view models that show a DynGui model (flags, groups, fields) for items of type
    /// <typeparamref name="TEntity"/>.
    /// </summary>
    public abstract class DynGuiControlViewModel<TEntity> : ViewModel
    {
        protected DynGuiControlViewModel(DynGuiModel dynGuiModel)
        {
            DynGuiModel = dynGuiModel;
        }

        public DynGuiModel DynGuiModel { get; }

        public abstract bool IsReadOnly { get; }

        public abstract string EntityDataLabel { get; }

        public abstract string Label { get; }

        public abstract void Load();
    }
}
