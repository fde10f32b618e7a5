using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    /// <summary>One group of a flag: its elements and the container (frame or border) it is drawn in.</summary>
    public abstract class AbstractGroupViewModel
    {
        protected AbstractGroupViewModel(IElementsGroup definition)
        {
            Definition = definition;
            Elements = new List<ElementViewModel>();
        }

        public IElementsGroup Definition { get; }

        public List<ElementViewModel> Elements { get; }

        /// <summary>The frame or border around the group, shown or hidden with the group.</summary>
        public FrameworkElement GroupContainer { get; set; }

        /// <summary>Hides the group when none of its elements is visible.</summary>
        public void UpdateVisibility()
        {
            if (GroupContainer == null) return;
            GroupContainer.Visibility = Elements.Count == 0 || Elements.Any(e => e.IsVisible) ? Visibility.Visible : Visibility.Collapsed;
        }

        public abstract void Draw(Panel groupPanel);
    }
}
