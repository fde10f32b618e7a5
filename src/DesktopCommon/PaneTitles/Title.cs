using System;
using System.Linq;
using Frontend.WPF.PropertyChanged;

namespace Desktop.Common.PaneTitles
{
    /// <summary>
    /// The title of a pane: its name, a part naming the selection and a part naming the search;
    /// <see cref="Value"/> is the text shown, formed by the format given in <see cref="Configure"/>.
    /// </summary>
    public class Title : PropertyChangedImpl
    {
        private string paneName;
        private string selectionTitle;
        private string searchTitle;
        private Func<Title, string> format = DefaultFormat;

        public string PaneName
        {
            get => paneName;
            set => SetPart(ref paneName, value);
        }

        public string SelectionTitle
        {
            get => selectionTitle;
            set => SetPart(ref selectionTitle, value);
        }

        public string SearchTitle
        {
            get => searchTitle;
            set => SetPart(ref searchTitle, value);
        }

        public string Value => format(this);

        public void Configure(string paneName, Func<Title, string> format)
        {
            this.format = format ?? DefaultFormat;
            PaneName = paneName;
            OnPropertyChanged(nameof(Value));
        }

        public override string ToString() => Value;

        /// <summary>The non-empty parts joined by " - ".</summary>
        private static string DefaultFormat(Title title) =>
            string.Join(" - ", new[] { title.PaneName, title.SelectionTitle, title.SearchTitle }
                .Where(part => !string.IsNullOrEmpty(part)));

        private void SetPart(ref string field, string value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (SetProperty(ref field, value, propertyName))
                OnPropertyChanged(nameof(Value));
        }
    }
}
