/*
 * Base for edit widgets bound to one settings column. The constructor resolves the label and help
 * text through the language table and creates a validation view model over this widget. Subclasses
 * supply the data, dirty and valid state, refresh and rollback. Errors runs the column's
 * validators on the current Data, and a dirty widget shows its label in Goldenrod.
 */
using Torvoza.Galtenix.Settings.Model;
using Torvoza.Galtenix.Settings.View.EditWidgets;
using System.Collections.Generic;
using System.Windows;
using Frontend.WPF.ViewModel;

namespace Torvoza.Galtenix.Settings.ViewModel.EditWidgets
{
    public abstract class WidgetViewModel<T> : ViewModelBase<IWidgetView>, IWidget, IValidable where T : IWidgetView
    {
        private ISettingsColumn column;

        public event System.Action Changed;

        protected WidgetViewModel(T view, ISettingsColumn column) : base(view)
        {
            // ValidationViewModel only keeps a reference to this widget and reads Errors later, so
            // creating it before the column is assigned does not matter.
            this.Validation = new ValidationViewModel(new ValidationView(), this);
            this.column = column;
            string label;
            // When the label key has no translation, the raw key is shown as the label.
            this.Label = Languages.Language.TryGetLang(this.column.ColumnLabel, out label) ? label : this.column.ColumnLabel;
            if (!string.IsNullOrEmpty(this.column.HelpText))
                this.HelpText = Languages.Language.TryGetLang(this.column.HelpText, out label) ? label : string.Empty;
        }

        /// <summary>
        /// Editing is disabled when any layer of the column's chain is a ReadOnlySettingsColumn.
        /// </summary>
        public bool IsEnabled { get { return !this.column.IsA<ReadOnlySettingsColumn>(); } }

        public string Label { get; private set; }

        public string HelpText { get; private set; }

        public abstract bool IsValid { get; }
        public ValidationViewModel Validation { get; private set; }

        public IEnumerable<string> Errors
        {
            get { return this.column.Validate(this.Data); }
        }

        public Visibility HelpTextVisibility
        {
            get { return string.IsNullOrWhiteSpace(this.HelpText) ? Visibility.Hidden : Visibility.Visible; }
        }

        public string LabelForeground
        {
            get
            {
                return IsDirty ? "Goldenrod" : "Black";
            }
        }

        public abstract bool IsDirty { get; }
        public abstract string Data { get; }

        IWidgetView IWidget.View { get { return this.View; } }

        public abstract void Refresh();

        public abstract void Rollback();

        protected ISettingsColumn Column { get { return this.column; } }

        public void Focus()
        {
            this.View.FocusOnControl();
        }

        protected void InvokeChanged()
        {
            this.Changed();
        }
    }
}
