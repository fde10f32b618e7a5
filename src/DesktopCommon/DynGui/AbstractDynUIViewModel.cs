using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Domain;
using Domain.DynGui;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    /// <summary>
    /// Draws a DynGui form (flags, groups, elements, fields) into a control and keeps the drawn
    /// flag view models. Subclasses decide the layout (tabs, one list, expanders).
    /// </summary>
    public abstract class AbstractDynUIViewModel
    {
        private readonly Dictionary<string, Style> styleOverrides = new Dictionary<string, Style>(StringComparer.Ordinal);
        private FrameworkElement contentElement;

        protected AbstractDynUIViewModel(IDynGui definition, bool multiEditMode)
        {
            Definition = definition;
            MultiEditMode = multiEditMode;
            FlagViewModels = new List<FlagViewModel>();
        }

        public IDynGui Definition { get; }

        public bool MultiEditMode { get; }

        public bool IsDisabled { get; private set; }

        /// <summary>The flags drawn so far (a tabbed form draws a flag when its tab is first shown).</summary>
        public List<FlagViewModel> FlagViewModels { get; }

        /// <summary>Raised when a flag is drawn or shown again, so its data can be loaded.</summary>
        public event EventHandler<FlagSelectedEventArgs> FlagSelected;

        /// <summary>Raised with the help text of the element that gets the keyboard focus.</summary>
        public event Action<string> ShowElementHelpText;

        /// <summary>The root this view model drew; the style overrides go into its resources.</summary>
        protected FrameworkElement ContentElement
        {
            get => contentElement;
            set
            {
                contentElement = value;
                if (contentElement == null) return;
                foreach (var styleOverride in styleOverrides)
                    contentElement.Resources[styleOverride.Key] = styleOverride.Value;
                contentElement.IsEnabled = !IsDisabled;
            }
        }

        public void RegisterStyleOverride(string key, Style style)
        {
            styleOverrides[key] = style;
            if (contentElement != null)
                contentElement.Resources[key] = style;
        }

        public void Disable()
        {
            IsDisabled = true;
            SetEnabled(false);
        }

        public void Enable()
        {
            IsDisabled = false;
            SetEnabled(true);
        }

        public abstract void ApplyViewFilter(IViewFilter viewFilter);

        public abstract void ClearViewFilter();

        public abstract void Draw(Control control, int insertTabsAtIndex = -1);

        public abstract void MarkFlag(IFlagDefinition flag, MarkType markType);

        protected virtual void SetEnabled(bool enabled)
        {
            if (contentElement != null)
                contentElement.IsEnabled = enabled;
        }

        protected void OnFlagSelected(FlagSelectedEventArgs args)
        {
            FlagSelected?.Invoke(this, args);
        }

        /// <summary>
        /// Finishes a drawn flag: binds the lazily bound fields and shows an element's help text
        /// (else its group's) when one of its fields gets the focus.
        /// </summary>
        protected void BindUi(FlagViewModel flag)
        {
            foreach (var group in flag.Groups)
            {
                var groupHelpText = (group.Definition as IGroupDefinition)?.HelpText;
                foreach (var element in group.Elements)
                {
                    var helpText = string.IsNullOrEmpty(element.Definition.HelpText) ? groupHelpText : element.Definition.HelpText;
                    foreach (var guiElement in element.Fields.SelectMany(f => f.GuiElements).Where(e => e != null))
                    {
                        if (guiElement.FieldDefinition != null && guiElement.FieldDefinition.ValueIsLazyBound)
                            guiElement.Bind();
                        if (guiElement.Control != null)
                            guiElement.Control.GotKeyboardFocus += (sender, args) => ShowElementHelpText?.Invoke(helpText ?? string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the scrolled content as wide as the visible area, so star-sized columns share the
        /// width instead of growing without limit.
        /// </summary>
        protected void ScrollViewerParentOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is ScrollViewer scroll && scroll.Content is FrameworkElement content && e.WidthChanged)
            {
                var width = scroll.ViewportWidth > 0 ? scroll.ViewportWidth : e.NewSize.Width;
                content.Width = Math.Max(0, width);
            }
        }

        /// <summary>Whether the filter shows the element; elements not from the DynGui tables are always shown.</summary>
        protected static bool IsIncluded(IViewFilter viewFilter, IElementDefinition element)
        {
            if (viewFilter == null || !(element is GroupElementCache cache) || cache.Group == null || cache.Group.Flag == null)
                return true;
            return viewFilter.IsElementIncluded(new FilterProbe(cache.Group.Flag.FlagNo, cache.Group.GroupNo, cache.GroupElementNo));
        }

        /// <summary>Shows the drawn elements of the flag that the filter includes (all of them without a filter).</summary>
        protected static void ApplyViewFilterToFlag(FlagViewModel flag, IViewFilter viewFilter)
        {
            foreach (var group in flag.Groups)
            {
                foreach (var element in group.Elements)
                    element.IsVisible = IsIncluded(viewFilter, element.Definition);
                group.UpdateVisibility();
            }
        }

        private sealed class FilterProbe : IViewFilterElement
        {
            public FilterProbe(string flagNumber, string groupNumber, string groupElementNumber)
            {
                FlagNumber = flagNumber;
                GroupNumber = groupNumber;
                GroupElementNumber = groupElementNumber;
            }

            public string FlagNumber { get; }

            public string GroupNumber { get; }

            public string GroupElementNumber { get; }

            public bool EqualsViewFilter(IViewFilterElement element)
            {
                return element != null && FlagNumber == element.FlagNumber && GroupNumber == element.GroupNumber && GroupElementNumber == element.GroupElementNumber;
            }
        }
    }
}
