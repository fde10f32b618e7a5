using System;
using System.Windows;
using Frontend.WPF.PropertyChanged;

namespace Desktop.Common.SearchLegacy
{
    /// <summary>A child in the list of a selection dialog; selecting it tells the dialog.</summary>
    public class SearchDialogItem<T> : PropertyChangedImpl
    {
        private readonly Action<SearchDialogItem<T>> selectionChanged;
        private bool isSelected;

        public SearchDialogItem(T item, string description, bool isItalic, bool isSelected, Action<SearchDialogItem<T>> selectionChanged)
        {
            Item = item;
            Description = description;
            FontStyle = isItalic ? FontStyles.Italic : FontStyles.Normal;
            this.isSelected = isSelected;
            this.selectionChanged = selectionChanged;
        }

        public T Item { get; }

        public string Description { get; }

        public FontStyle FontStyle { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (SetProperty(ref isSelected, value))
                    selectionChanged(this);
            }
        }
    }
}
