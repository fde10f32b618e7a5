/*
 * Hosts one editable settings table page. Rows are read through the table view model, changed in
 * memory by the add, edit and delete commands, and written back in one transaction when the user
 * saves or confirms on close. Each row's state picks its persister from a map built in the
 * constructor, and multi-select columns wrap many-to-many persisters around the basic ones. The
 * fluent methods OnDelete, OnSave, CanDeleteIf, NoAdd and HelpText configure the page after
 * construction and return the same instance. The selection reported by the table decides which
 * rows the edit and delete commands act on.
 */
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;
using Infrastructure.ORM.Property.Mapper;
using Languages;
using Torvoza.Galtenix.Settings.Model;
using Torvoza.Galtenix.Settings.Model.Persisters;
using Torvoza.Galtenix.Settings.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace Torvoza.Galtenix.Settings.ViewModel
{
    public class SettingsPageViewModel : ViewModelBase<SettingsPageView>, IDetail
    {
        private readonly SettingsTable mapping;
        private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;
        /// <summary>
        /// Maps each row state to the persister that SaveChanges calls for rows in that state;
        /// Default rows go to a no-op, so unchanged rows write nothing.
        /// </summary>
        private readonly IDictionary<SettingsRowState, IPersister> persisters = new Dictionary<SettingsRowState, IPersister>();
        public SettingsPageViewModel(SettingsPageView view, SettingsTable mapping, IItemPropertyMapperFactory itemPropertyMapperFactory, IPersister insertPersister = null, IPersister updatePersister = null, IPersister deletePersister = null)
            : base(view)
        {
            Controls = new SettingsControlViewModel(new SettingsControlView());

            persisters[SettingsRowState.Default] = new NoopPersister();
            persisters[SettingsRowState.Edited] = updatePersister ?? new DefaultUpdatePersister(mapping);
            persisters[SettingsRowState.Deleted] = deletePersister ?? new DefaultDeletePersister(mapping);
            persisters[SettingsRowState.New] = insertPersister ?? new DefaultInsertPersister(mapping);

            Controls.Add += Controls_Add;
            Controls.Edit += Controls_Edit;
            Controls.Delete += Controls_Delete;
            Controls.IsAddEnabled = true;
            // These defaults allow every delete and do nothing after saving, so DeleteRow and
            // SaveChanges can call the delegates without null checks until OnDelete or OnSave
            // replace them.
            BeforeDelete = row => new Tuple<bool, string>(true, string.Empty);
            AfterSave = () => { };

            // A failed save is shown as an error and the reload is skipped, so pending rows and
            // their states stay on screen for another try.
            View.Save += () =>
            {
                try
                {
                    SaveChanges();
                    Table.Reload();
                }
                catch (Exception ex)
                {
                    Error(ex.Message);
                }
            };
            View.Close += OnClose;
            View.Undo += View_Undo;

            Table = new SettingsTableViewModel(mapping);
            Table.Edit += Controls_Edit;
            Table.Delete += Controls_Delete;
            Table.SelectedRowsChanged += Table_SelectedItemsChanged;
            this.mapping = mapping;
            this.itemPropertyMapperFactory = itemPropertyMapperFactory;
            // The mapping must contain a KeySettingsColumn, otherwise First throws and the page
            // cannot be built.
            var keyColumn = this.mapping.Columns.First(x => x.IsA<KeySettingsColumn>());
            // Each multi-select column wraps the current persisters again, so with two such
            // columns each state ends up with two nested composites; for deletes the many-to-many
            // persister is passed before the existing one, for inserts and updates after it.
            foreach (var multiSelectColumn in this.mapping.Columns.Where(x => x.IsA<MultiSelectSettingsColumn>()))
            {
                persisters[SettingsRowState.Deleted] = new CompositePersister(
                    new ManyToManyDeletePersister(this.mapping, keyColumn, multiSelectColumn),
                    persisters[SettingsRowState.Deleted]);
                persisters[SettingsRowState.New] = new CompositePersister(
                    persisters[SettingsRowState.New],
                    new ManyToManyInsertPersister(this.mapping, keyColumn, multiSelectColumn));
                persisters[SettingsRowState.Edited] = new CompositePersister(
                    persisters[SettingsRowState.Edited],
                    new ManyToManyUpdatePersister(this.mapping, keyColumn, multiSelectColumn));
            }
        }

        public event Action Close;

        public Func<SettingsRow, Tuple<bool, string>> BeforeDelete { get; private set; }

        public Action AfterSave { get; set; }

        public SettingsControlViewModel Controls { get; private set; }

        public SettingsTableViewModel Table { get; private set; }

        public bool IsDirty
        {
            // Null-conditional because the property can be read before the constructor assigns
            // Table; it then reports not dirty.
            get { return this.Table?.IsDirty ?? false; }
        }

        private IList<SettingsRow> SelectedRows { get; set; }

        public SettingsPageViewModel OnDelete(Func<SettingsRow, Tuple<bool, string>> predicate)
        {
            this.BeforeDelete = predicate;
            return this;
        }

        public void SaveChanges()
        {
            // All rows are persisted inside one transaction, so a failure at any row leaves stored
            // data as it was before the save.
            var transaction = this.mapping.Executer.BeginTransaction();
            bool result = true;
            ExceptionDispatchInfo failure = null;
            foreach (var row in this.Table.Rows.Select(x => x.Row))
            {
                try
                {
                    // A persister returning false stops the loop without an exception; the
                    // transaction is then rolled back and SaveChanges returns normally.
                    if (!this.persisters[row.State].Persist(row))
                    {
                        result = false;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is captured instead of rethrown here so that the rollback and
                    // AfterSave still run; Throw at the end rethrows it with its original stack
                    // trace.
                    failure = ExceptionDispatchInfo.Capture(ex);
                    result = false;
                    break;
                }
            }

            if (result)
            {
                // Position renumbering runs only after every row persisted, inside the same
                // transaction, and a false result from it also forces a rollback.
                if (this.mapping.Columns.Any(x => x.IsA<PositionSettingsColumn>()))
                {
                    result = new PositionNormalizer(this.mapping).Normalize();
                }
            }

            if (result)
            {
                transaction.Commit();
            }
            else
            {
                transaction.Rollback();
            }

            // AfterSave runs after both commit and rollback, before any captured exception
            // surfaces.
            this.AfterSave();
            failure?.Throw();
        }

        public SettingsPageViewModel OnSave(Action action)
        {
            this.AfterSave = action;
            return this;
        }

        /// <summary>
        /// The predicate is evaluated once here, not on each delete; Hidden keeps the button's
        /// space in the layout, unlike the Collapsed used by NoAdd.
        /// </summary>
        public SettingsPageViewModel CanDeleteIf(Func<bool> canDeleteFunc)
        {
            if (canDeleteFunc())
            {
                Controls.DeleteVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Controls.DeleteVisibility = System.Windows.Visibility.Hidden;
            }
            return this;
        }

        public SettingsPageViewModel NoAdd()
        {
            Controls.AddVisibility = System.Windows.Visibility.Collapsed;
            return this;
        }

        public SettingsPageViewModel HelpText(string helpTextKey)
        {
            Table.HelpText = Language.GetLang(helpTextKey);

            return this;
        }

        private void Controls_Add()
        {
            this.AddRow();
        }

        private void Controls_Edit()
        {
            // Relies on the edit command being enabled only when exactly one row is selected, as
            // set in Table_SelectedItemsChanged.
            var row = this.SelectedRows.First();
            this.EditRow(row);
        }

        private void Controls_Delete()
        {
            // One confirmation covers all selected rows, but BeforeDelete is still checked per row
            // in DeleteRow, so some rows may be refused while others are deleted.
            bool delete = AskForBool(Language.GetLang("LANG_CONFIRM_DELETE_RECORD"));
            if (!delete)
            {
                return;
            }

            foreach (var row in this.SelectedRows)
            {
                this.DeleteRow(row);
            }
        }

        private void AddRow()
        {
            // One value per column in column order: the configured default for
            // DefaultValueSettingsColumn columns, an empty string for all others.
            var defaultValues = mapping.Columns.Select(x => x.IsA<DefaultValueSettingsColumn>() ? ((SettingsColumnDecorator)x).As<DefaultValueSettingsColumn>().DefaultValue : string.Empty);
            var row = new SettingsRow(defaultValues, SettingsRowState.New);
            // When a position column exists, NormalizeRow moves the new row's position past the
            // current maximum.
            row = Table.NormalizeRow(row);
            var view = new SettingsEditViewModel(new SettingsEditView(), this.mapping.Columns, this.itemPropertyMapperFactory, row);

            // The row joins the table only when the dialog commits; cancelling leaves the table
            // unchanged.
            view.Commit += (x) =>
            {
                row.Edit(x.ToList());
                this.Table.Add(row);
                Notify(() => IsDirty);
            };

            view.ShowDialog();
        }

        private void EditRow(SettingsRow row)
        {
            var view = new SettingsEditViewModel(new SettingsEditView(), this.mapping.Columns, this.itemPropertyMapperFactory, row);

            view.Commit += (x) =>
            {
                row.Edit(x.ToList());
            };

            // Changes reach the row only through Commit; the focus reset and refresh below run
            // whether or not the dialog committed.
            DialogHelper.ShowDialog(view.View, view, true);
            Table.View.ResetFocus();
            Notify(() => IsDirty);
            Table.Refresh();
        }

        private void DeleteRow(SettingsRow row)
        {
            var canBeDeleted = this.BeforeDelete(row);
            if (!canBeDeleted.Item1)
            {
                Error(canBeDeleted.Item2);
                return;
            }
            // A new row was never stored, so it is simply dropped from the table; stored rows are
            // only marked, so the delete persister removes them on save.
            if (row.State == SettingsRowState.New)
            {
                Table.Remove(row);
            }
            else
            {
                row.MarkAsDeleted();
            }
            Notify(() => IsDirty);
            Table.Refresh();
        }

        private void Table_SelectedItemsChanged(IEnumerable<SettingsRow> rows)
        {
            this.SelectedRows = rows.ToList();
            // Edit needs exactly one selected row, delete at least one.
            Controls.IsEditEnabled = this.SelectedRows.Count == 1;
            Controls.IsDeleteEnabled = this.SelectedRows.Count > 0;
        }

        private void View_Undo()
        {
            if (!AskForBool(Language.GetLang("LANG_CONFIRM_UNDO")))
            {
                return;
            }
            // Reloading discards all pending states and in-memory edits.
            Table.Reload();
            Notify(() => Table);
            Notify(() => IsDirty);
        }

        private void OnClose()
        {
            // Declining to save closes without saving; a failed save shows the error and keeps the
            // page open.
            if (IsDirty && AskForBool(Language.GetLang("LANG_ASK_TO_SAVE_CHANGES")))
            {
                try
                {
                    this.SaveChanges();
                    Table.Reload();
                }
                catch (Exception ex)
                {
                    Error(ex.Message);
                    return;
                }
            }
            Close?.Invoke();
        }
    }
}
