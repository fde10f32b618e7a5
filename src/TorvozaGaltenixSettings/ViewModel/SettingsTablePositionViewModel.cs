/*
 * Moves the selected row one place up or down in a table ordered by a position column. The row
 * list and selection are read through delegates on each access, so this always sees the table's
 * current collections. A move swaps the two rows' position values and their places in a copied
 * list, which ListChanged hands back to the owner to replace its rows. Only the first selected row
 * is moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Frontend.WPF.ViewModel;

using Torvoza.Galtenix.Settings.View;

namespace Torvoza.Galtenix.Settings.ViewModel
{
    public class SettingsTablePositionViewModel : ViewModelBase<SettingsTablePositionView>
    {
        #region Instance Data

        private readonly Func<ICollection<SettingsRowViewModel>> rowList;

        private readonly Func<ICollection<SettingsRowViewModel>> currentSelection;

        /// <summary>
        /// Index of the position column within each row's values.
        /// </summary>
        private readonly int positionIndex;

        #endregion

        #region Constructor

        public SettingsTablePositionViewModel(SettingsTablePositionView view, Func<ICollection<SettingsRowViewModel>> rowList, Func<ICollection<SettingsRowViewModel>> currentSelection, int positionIndex)
            : base (view)
        {
            this.rowList = rowList;
            this.currentSelection = currentSelection;
            this.positionIndex = positionIndex;
            this.View.Up += View_Up;
            this.View.Down += View_Down;
        }

        #endregion

        #region Properties

        public event Action<ICollection<SettingsRowViewModel>> ListChanged;

        public bool UpEnabled
        {
            get
            {
                var selectedItem = currentSelection();
                // Up is enabled when something is selected and the first selected row is not
                // already the first row; DownEnabled applies the same test against the last row.
                return selectedItem == null ? false : 
                    selectedItem.Any() &&
                    rowList.Invoke().FirstOrDefault() != currentSelection.Invoke().FirstOrDefault();
            }
        }

        public bool DownEnabled
        {
            get
            {
                var selectedItem = currentSelection();
                return selectedItem == null ? false :
                    selectedItem.Any() &&
                    rowList.Invoke().LastOrDefault() != currentSelection.Invoke().FirstOrDefault();
            }
        }

        #endregion

        #region Public Voids

        public void Refresh()
        {
            Notify(() => UpEnabled);
            Notify(() => DownEnabled);
        } //end method - Refresh

        #endregion

        #region Event Handler

        private void View_Up()
        {
            var rows = rowList.Invoke().ToList();
            var current = currentSelection.Invoke().FirstOrDefault();
            // The row just above the selection is passed as the higher row to SwapRows, which
            // edits both rows and swaps them within this same list instance.
            var toSwap = rows[rows.IndexOf(current) - 1];

            SwapRows(rows, toSwap, current);
            // ListChanged is invoked without a null check; the table view model subscribes to it
            // when it creates this instance.
            ListChanged(rows);
            Refresh();

        } //end method - View_Up

        private void View_Down()
        {
            
            var rows = rowList.Invoke().ToList();
            var current = currentSelection.Invoke().FirstOrDefault();
            var toSwap = rows[rows.IndexOf(current) + 1];

            rows = SwapRows(rows, current, toSwap);
            ListChanged(rows);
            Refresh();
        } //end method - View_Down

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: higher row A at index 0 with position "1" and lower row B at index 1 with "2"
        /// leave A with "2", B with "1" and the list as [B, A]; both rows are rewritten through
        /// Edit.
        /// </summary>
        private List<SettingsRowViewModel> SwapRows(IList<SettingsRowViewModel> rows, SettingsRowViewModel higher, SettingsRowViewModel lower)
        {
            var higherIndex = rows.IndexOf(higher);
            var lowerIndex = rows.IndexOf(lower);

            var toEditHigher = higher.Row.Values.ToList();
            var toEditLower = lower.Row.Values.ToList();
            var tempPosition = toEditHigher[positionIndex];
            toEditHigher[positionIndex] = toEditLower[positionIndex];
            toEditLower[positionIndex] = tempPosition;

            higher.Row.Edit(toEditHigher);
            lower.Row.Edit(toEditLower);

            rows[higherIndex] = lower;
            rows[lowerIndex] = higher;

            return rows.ToList();
        }
        #endregion

    } //end class - SettingsTablePositionViewModel
} //end namespace - Torvoza.Galtenix.Settings.ViewModel
