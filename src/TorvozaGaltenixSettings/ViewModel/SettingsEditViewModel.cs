using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;
using Infrastructure.ORM.Property.Mapper;
using Torvoza.Galtenix.Settings.Model;
using Torvoza.Galtenix.Settings.View;

namespace Torvoza.Galtenix.Settings.ViewModel
{
    /// <summary>
    /// Edits one settings row in a dialog, a field per column. Commit hands on all the row's values,
    /// in column order, when the user confirms and every column accepts its value.
    /// </summary>
    public class SettingsEditViewModel : ViewModelBase<SettingsEditView>
    {
        private readonly SettingsRow row;

        public SettingsEditViewModel(SettingsEditView view, IEnumerable<ISettingsColumn> columns, IItemPropertyMapperFactory itemPropertyMapperFactory, SettingsRow row)
            : base(view)
        {
            this.row = row;
            this.Fields = columns.Select(x => new Field(x)).ToList();
            this.Load();
            view.Ok += this.View_Ok;
            view.Cancel += this.View_Cancel;
            view.Undo += this.Load;
        }

        public event Action<IEnumerable<string>> Commit;

        public IList<Field> Fields { get; private set; }

        public void ShowDialog()
        {
            DialogHelper.ShowDialog(this.View, this, true);
        }

        private void Load()
        {
            for (int i = 0; i < this.Fields.Count; i++)
            {
                this.Fields[i].Value = i < this.row.Values.Count ? this.row.Values[i] : string.Empty;
            }
            this.Notify(() => this.Fields);
        }

        private void View_Ok()
        {
            var errors = this.Fields.SelectMany(x => x.Column.Validate(x.Value)).ToList();
            if (errors.Any())
            {
                this.Error(string.Join(Environment.NewLine, errors));
                return;
            }

            this.Commit?.Invoke(this.Fields.Select(x => x.Value).ToList());
            this.DialogResult = true;
            this.View.Close();
        }

        private void View_Cancel()
        {
            this.DialogResult = false;
            this.View.Close();
        }

        /// <summary>
        /// One column's value; hidden columns keep theirs without a field shown.
        /// </summary>
        public class Field
        {
            public Field(ISettingsColumn column)
            {
                this.Column = column;
                string label;
                this.Label = Languages.Language.TryGetLang(column.ColumnLabel, out label) ? label : column.ColumnLabel;
            }

            public ISettingsColumn Column { get; private set; }

            public string Label { get; private set; }

            public string Value { get; set; }

            public bool IsEnabled
            {
                get { return !this.Column.IsA<ReadOnlySettingsColumn>(); }
            }

            public Visibility Visibility
            {
                get { return this.Column.IsA<HiddenSettingsColumn>() ? Visibility.Collapsed : Visibility.Visible; }
            }
        }
    }
}
