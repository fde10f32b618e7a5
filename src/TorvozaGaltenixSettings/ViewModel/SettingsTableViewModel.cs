/*
 * Presents the rows of a settings table, loading them from the mapping and tracking which are
 * selected, changed or pending. Selection changes flow to the page through SelectedRowsChanged,
 * and double-click or delete in the view become the Edit and Delete events. When the mapping has a
 * position column, a SettingsTablePositionViewModel reads Rows and SelectedRows through delegates
 * and returns a reordered list that replaces Rows. Reload rebuilds everything from storage, while
 * Refresh only re-raises notifications for the current rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

using Frontend.WPF.ViewModel;

using Infrastructure.Extensions;

using Torvoza.Galtenix.Settings.Model;
using Torvoza.Galtenix.Settings.View;

using Languages;

namespace Torvoza.Galtenix.Settings.ViewModel
{
    public class SettingsTableViewModel : ViewModelBase<SettingsTableView>
    {
        #region Instance Data

        private readonly SettingsTable mapping;

        private string helpText;

        #endregion

        #region Constructor
        public SettingsTableViewModel(SettingsTable mapping, string helpText = null)
            : base(SettingsTableView.FromMapping(mapping))
        {
            this.SelectedRows = new ObservableCollection<SettingsRowViewModel>();
            this.SelectedRows.CollectionChanged += this.OnSelectedRowsChanged;
            this.View.DoubleClick += this.View_DoubleClick;
            this.View.Delete += this.View_Delete;

            this.mapping = mapping;

            // Null is stored as empty, which HelpTextVisibility treats as hidden.
            this.HelpText = helpText == null ? string.Empty : helpText;

            if (mapping.Columns.Any(x => x.IsA<PositionSettingsColumn>()))
            {
                // The position column's index in the column list, which is also the index of its
                // value in each row.
                var positionIndex = mapping.Columns.ToList().IndexOf(mapping.Columns.First(x => x.IsA<PositionSettingsColumn>()));
                
                // The delegates read the properties on each call, so the position view model sees
                // later replacements of Rows.
                Position = new SettingsTablePositionViewModel(new SettingsTablePositionView(), () => Rows, () => SelectedRows, positionIndex);
                Position.ListChanged += list =>
                {
                    // Rows is replaced by a new collection, so Refresh is needed to notify the
                    // view.
                    Rows = new ObservableCollection<SettingsRowViewModel>(list); Refresh();
                };
            }
            this.Reload();
        }

        #endregion

        #region Properties

        public event Action Edit;
        public event Action Delete;

        public event Action<IEnumerable<SettingsRow>> SelectedRowsChanged;

        public SettingsTablePositionViewModel Position { get; private set; }

        public string HelpText
        {
            get 
            { 
                return helpText;
            } 
            set 
            { 
                helpText = value; this.Notify(() => this.HelpText); 
            } 
        } 
        public Visibility HelpTextVisibility
        {
            get 
            {
                return string.IsNullOrWhiteSpace(this.HelpText) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public ObservableCollection<SettingsRowViewModel> Rows { get; private set; }

        public ObservableCollection<SettingsRowViewModel> SelectedRows { get; set; }

        public bool IsDirty
        {
            // Any row not in the Default state counts, including rows marked deleted but not yet
            // saved.
            get { return this.Rows.Any(x => x.Row.State != SettingsRowState.Default); }
        }

        #endregion

        #region Public Methods

        public SettingsRow NormalizeRow(SettingsRow newRow)
        {
            if (!this.Rows.Any())
            {
                // With no rows the new row keeps its own position value.
                return newRow;
            }
            var columns = this.mapping.Columns.ToList();
            foreach (var column in columns)
            {
                if (column.IsA<PositionSettingsColumn>())
                {
                    int index = columns.IndexOf(column);
                    // Every existing row's position must parse as an integer. Example: positions
                    // 1, 2 and 5 with a new row at "0" set the new row to "6"; a new row already
                    // at "7" keeps it.
                    int maxValue = this.Rows.Select(x => x.Row).Select(x => x.Values.ElementAt(index)).Select(x => Convert.ToInt32(x)).Max();
                    if (Convert.ToInt32(newRow.Values.ElementAt(index)) <= maxValue)
                    {
                        var values = newRow.Values.ToList();
                        values[index] = (maxValue + 1).ToString();
                        newRow.Edit(values);
                        // Marked New after the edit so that saving routes the row to the insert
                        // persister.
                        newRow.MarkAsNew();
                    }
                }
            }

            return newRow;
        }

        public void Reload()
        {
            // New view models built from fresh data drop all pending states; clearing the
            // selection also raises OnSelectedRowsChanged.
            Rows = new ObservableCollection<SettingsRowViewModel>(mapping.Read().Select(x => new SettingsRowViewModel(x)));
            SelectedRows.Clear();
            Refresh();
        }

        public void Refresh()
        {
            foreach (var row in Rows)
            {
                row.Refresh();
            }

            Notify(() => Rows);
            RefreshPosition();
        }

        public void Add(SettingsRow row)
        {
            Rows.Add(new SettingsRowViewModel(row));
            Notify(() => Rows);
        }

        public void Remove(SettingsRow row)
        {
            // Removes every view model wrapping this exact row object.
            Rows.RemoveAll(x => x.Row == row);
        }

        #endregion

        #region Private Methods

        private void RefreshPosition()
        {
            if (Position != null)
            {
                Position.Refresh();
            }
        }


        #endregion

        #region Event Handler

        private void OnSelectedRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshPosition();
            SelectedRowsChanged?.Invoke(SelectedRows.Select(x => x.Row));
        } //end method - OnSelectedRowsChanged

        private void View_DoubleClick()
        {
            // A double-click with nothing selected is ignored, so the page's edit handler always
            // finds a row.
            if (SelectedRows.Empty()) return;
            Edit?.Invoke();
        } //end method - View_DoubleClick

        private void View_Delete()
        {
            Delete?.Invoke();
        } //end method - View_Delete

        #endregion
    } //end class - SettingsTableViewModel
} //end namespace - Torvoza.Galtenix.Settings.ViewModel
