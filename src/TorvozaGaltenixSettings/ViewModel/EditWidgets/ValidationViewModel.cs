/*
 * View model for a validation message area bound to an IValidable model. It shows the model's
 * errors and is visible only while the model is invalid. Both values are read from the model on
 * demand, so Refresh must be called after a change to notify the bindings again.
 */
using Torvoza.Galtenix.Settings.View.EditWidgets;
using System.Collections.Generic;
using System.Windows;
using Frontend.WPF.ViewModel;

namespace Torvoza.Galtenix.Settings.ViewModel.EditWidgets
{
    public class ValidationViewModel : ViewModelBase<ValidationView>
    {
        private readonly IValidable model;

        public ValidationViewModel(ValidationView view, IValidable model) : base(view)
        {
            this.model = model;
        }

        public IEnumerable<string> Errors { get { return this.model.Errors; } }

        public Visibility IsVisible
        {
            get
            {
                if (this.model.IsValid)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public void Refresh()
        {
            this.Notify(() => this.Errors);
            this.Notify(() => this.IsVisible);
        }
    }
}
