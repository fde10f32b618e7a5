/*
 * Lets the user pick one tender group without sub-groups from a tree and hands it to the callback.
 * The constructor wires the view's OK and Cancel events and the tree's double-click. Tree
 * selection updates the stored list that drives CanOK, while Cancel closes without calling the
 * callback.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Classification;
using Domain;
using Frontend.Controls.WPF.TreeView;
using Frontend.WPF.ViewModel;
using Infrastructure.ORM.Property.Mapper;
using Torvoza.Galtenix.MIDAFEN2.Views.TenderGroup;

namespace Torvoza.Galtenix.MIDAFEN2.ViewModels.TenderGroup
{
    public class TenderGroupEntryDialog : ViewModelBase<SelectTenderGroupEntryDialogView>
    {
        private readonly System.Action<Domain.TenderGroup> callback;
        private readonly IItemPropertyMapper<Domain.TenderGroup> tenderGroupPropertyMapper;

        private TenderGroupTreeWidgetViewModel treeView;
        private IList<Domain.TenderGroup> selection;

        public TenderGroupEntryDialog(SelectTenderGroupEntryDialogView view, System.Action<Domain.TenderGroup> callback, IItemPropertyMapper<Domain.TenderGroup> tenderGroupPropertyMapper) : base(
            view)
        {
            this.callback = callback;
            this.tenderGroupPropertyMapper = tenderGroupPropertyMapper;

            View.OK += OnOK;
            View.Cancel += OnCancel;
            // Reading TreeView here creates the tree widget and loads its items before the
            // double-click handler is attached.
            TreeView.View.DoubleClick += OnDoubleClick;
        }

        public TreeViewWidgetViewModel TreeView
        {
            get
            {
                // The widget is created and subscribed once, but ReloadItems runs on every read of
                // this property.
                if (treeView == null)
                {
                    treeView = new TenderGroupTreeWidgetViewModel(tenderGroupPropertyMapper);
                    treeView.SelectionChanged += OnSelectionChanged;
                }

                treeView.ReloadItems();
                return treeView;
            }
        }

        public bool CanOK
        {
            get
            {
                // OK is allowed only when exactly one group is selected and its child tender group
                // count reads 0.
                var mapper = new TenderGroupMapper();
                var childTenderGroupCount = mapper.GetChildTenderGroupCount();
                return
                    selection != null && selection.Count == 1 &&
                    (int)selection.First().GetValue(childTenderGroupCount) == 0;
            }
        }

        public void OnOK()
        {
            callback(selection.First());
            View.Close();
        }

        public void OnDoubleClick(object obj)
        {
            if (CanOK)
            {
                OnOK();
            }
        }

        public void OnCancel()
        {
            View.Close();
        }

        private void OnSelectionChanged(IEnumerable<object> selectedItems)
        {
            // Non-TenderGroup items are dropped, and notifying CanOK lets the OK button
            // re-evaluate.
            selection = selectedItems.OfType<Domain.TenderGroup>().ToList();
            Notify(() => CanOK);
        }
    }
}
