using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    /// <summary>One element (row) of a group: its label, the panel of its fields and their view models.</summary>
    public abstract class AbstractElementViewModel
    {
        protected AbstractElementViewModel(IElementDefinition definition)
        {
            Definition = definition;
            Fields = new List<FieldViewModel>();
        }

        public IElementDefinition Definition { get; protected set; }

        public List<FieldViewModel> Fields { get; }

        /// <summary>The element's label in the group grid (null when the element has none).</summary>
        public FrameworkElement LabelElement { get; set; }

        /// <summary>The panel that holds the element's fields in the group grid.</summary>
        public Panel FieldsPanel { get; set; }

        /// <summary>Shows or hides the element with its label (a view filter).</summary>
        public bool IsVisible
        {
            get => FieldsPanel == null || FieldsPanel.Visibility == Visibility.Visible;
            set
            {
                var visibility = value ? Visibility.Visible : Visibility.Collapsed;
                if (FieldsPanel != null) FieldsPanel.Visibility = visibility;
                if (LabelElement != null) LabelElement.Visibility = visibility;
            }
        }

        public abstract void Draw(DockPanel panel);
    }
}
