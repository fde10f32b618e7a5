/*
 * Decides whether a newly added item joins a list: it takes the first selected item of the
 * filtered type from the mediator scope and adds the new item only when the belongsTo predicate
 * accepts that pair.
 */
using System;
using System.Linq;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;


namespace Desktop.Common.Lists.Decorators {
    
    public class FilteredListItemAddedDecorator<TItem, TFilteredItem> : IListItemAddedDecorator<TItem, ParametricItemListItemViewModel<TItem>>
        where TItem : DbParametricItem, new()
       where TFilteredItem : DbParametricItem {
        
        private readonly Func<TItem, TFilteredItem, bool> belongsTo;
        private readonly Mediator scope;

        public FilteredListItemAddedDecorator(Func<TItem, TFilteredItem, bool> belongsTo, Mediator scope) {
            this.scope = scope;
            this.belongsTo = belongsTo;
        }

        private TFilteredItem CurrentSelection => scope.For<TFilteredItem>().Selection.Get().FirstOrDefault();

        public void ItemAdded(ListViewModelBase<TItem, ParametricItemListItemViewModel<TItem>> listVm, TItem item) {
            // With no selection, the new item is never added to the list.
            if (CurrentSelection == null)
                return;

            // The selection is read again here rather than reused from the check above.
            if (belongsTo(item, CurrentSelection))
                listVm.AddItem(item);
        }
    }

}
