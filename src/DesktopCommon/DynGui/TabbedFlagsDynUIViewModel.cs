using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Domain;
using Frontend.Controls.WPF;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    /// <summary>
    /// Draws each flag as a tab. A flag's fields are drawn when its tab is first selected; the
    /// tabs go into the given TabControl (at insertTabsAtIndex, or after its tabs) or into a new
    /// TabControl set as the content of any other ContentControl.
    /// </summary>
    public class TabbedFlagsDynUIViewModel : AbstractDynUIViewModel
    {
        private readonly List<FlagTab> tabs = new List<FlagTab>();
        private TabControl tabControl;
        private IViewFilter viewFilter;

        public TabbedFlagsDynUIViewModel(IDynGui definition, bool multiEditMode) : base(definition, multiEditMode)
        {
        }

        /// <summary>Raised with the flag whose tab the user selected.</summary>
        public event Action<IFlagDefinition> SelectedTabChanged;

        public override void Draw(Control control, int insertTabsAtIndex = -1)
        {
            if (control is TabControl host)
            {
                tabControl = host;
            }
            else if (control is ContentControl contentControl)
            {
                tabControl = new TabControl();
                contentControl.Content = tabControl;
                ContentElement = tabControl;
            }
            else
            {
                throw new ArgumentException("Must be used on a TabControl or a ContentControl", nameof(control));
            }

            var index = insertTabsAtIndex < 0 || insertTabsAtIndex > tabControl.Items.Count ? tabControl.Items.Count : insertTabsAtIndex;
            foreach (var flagDefinition in Definition.Flags)
            {
                var content = new ContentControl();
                content.SetResourceReference(FrameworkElement.StyleProperty, "FlagContent");
                var scroll = new ScrollViewer
                {
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    Content = content
                };
                scroll.SizeChanged += ScrollViewerParentOnSizeChanged;
                var item = new TabItem
                {
                    Header = string.IsNullOrEmpty(flagDefinition.Label) ? flagDefinition.Name : flagDefinition.Label,
                    Content = scroll,
                    IsEnabled = !IsDisabled
                };
                tabs.Add(new FlagTab(flagDefinition, item, content));
                tabControl.Items.Insert(index++, item);
            }

            tabControl.SelectionChanged += OnSelectionChanged;
            if (tabControl.SelectedItem == null && tabs.Count > 0)
                tabControl.SelectedItem = tabs[0].Item;
            else
                ShowTab(tabs.FirstOrDefault(t => ReferenceEquals(t.Item, tabControl.SelectedItem)));
        }

        /// <summary>Selects the flag's tab, unless the view filter hides it.</summary>
        public void SelectTab(IFlagDefinition flag, IViewFilter filter)
        {
            if (flag == null || tabControl == null) return;
            var tab = tabs.FirstOrDefault(t => t.Definition.FlagNo == flag.FlagNo);
            if (tab == null || (filter != null && !IsFlagIncluded(filter, tab.Definition))) return;
            tabControl.SelectedItem = tab.Item;
        }

        /// <summary>Hides the elements the filter leaves out, and the tabs with none left.</summary>
        public override void ApplyViewFilter(IViewFilter filter)
        {
            viewFilter = filter;
            foreach (var tab in tabs)
            {
                tab.Item.Visibility = IsFlagIncluded(filter, tab.Definition) ? Visibility.Visible : Visibility.Collapsed;
                if (tab.ViewModel != null)
                    ApplyViewFilterToFlag(tab.ViewModel, filter);
            }

            var selected = tabs.FirstOrDefault(t => ReferenceEquals(t.Item, tabControl?.SelectedItem));
            if (selected != null && selected.Item.Visibility != Visibility.Visible)
            {
                var firstVisible = tabs.FirstOrDefault(t => t.Item.Visibility == Visibility.Visible);
                if (firstVisible != null) tabControl.SelectedItem = firstVisible.Item;
            }
        }

        public override void ClearViewFilter()
        {
            viewFilter = null;
            foreach (var tab in tabs)
            {
                tab.Item.Visibility = Visibility.Visible;
                if (tab.ViewModel != null)
                    ApplyViewFilterToFlag(tab.ViewModel, null);
            }
        }

        /// <summary>Marks the flag's tab like a field: changed data yellow, warnings red, conflicts blue.</summary>
        public override void MarkFlag(IFlagDefinition flag, MarkType markType)
        {
            var tab = tabs.FirstOrDefault(t => t.Definition.FlagNo == flag.FlagNo);
            if (tab == null) return;
            switch (markType)
            {
                case MarkType.Changed:
                    tab.Item.Background = new SolidColorBrush(Color.FromRgb(255, 238, 159));
                    tab.Item.ClearValue(Control.ForegroundProperty);
                    break;
                case MarkType.Warning:
                    tab.Item.ClearValue(Control.BackgroundProperty);
                    tab.Item.Foreground = Brushes.Red;
                    break;
                case MarkType.Conflicting:
                    tab.Item.ClearValue(Control.BackgroundProperty);
                    tab.Item.Foreground = Brushes.Blue;
                    break;
                default:
                    tab.Item.ClearValue(Control.BackgroundProperty);
                    tab.Item.ClearValue(Control.ForegroundProperty);
                    break;
            }
        }

        protected override void SetEnabled(bool enabled)
        {
            base.SetEnabled(enabled);
            foreach (var tab in tabs)
                tab.Item.IsEnabled = enabled;
        }

        private static bool IsFlagIncluded(IViewFilter filter, IFlagDefinition flag)
        {
            if (filter == null) return true;
            var elements = flag.Groups.SelectMany(g => g.GroupElements).ToList();
            return elements.Count == 0 || elements.Any(e => IsIncluded(filter, e));
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of controls inside a tab bubble up here too.
            if (!ReferenceEquals(e.OriginalSource, tabControl)) return;
            var tab = tabs.FirstOrDefault(t => ReferenceEquals(t.Item, tabControl.SelectedItem));
            if (tab == null) return;
            ShowTab(tab);
            SelectedTabChanged?.Invoke(tab.Definition);
        }

        private void ShowTab(FlagTab tab)
        {
            if (tab == null) return;
            if (tab.ViewModel != null)
            {
                OnFlagSelected(new FlagSelectedEventArgs(tab.ViewModel));
                return;
            }

            using (new WaitCursor())
            {
                var flag = new FlagViewModel(tab.Definition, MultiEditMode);
                tab.ViewModel = flag;
                flag.Draw(tab.Content);
                FlagViewModels.Add(flag);

                new EnableDisablesByHandler(flag).Attach();
                if (viewFilter != null)
                    ApplyViewFilterToFlag(flag, viewFilter);

                OnFlagSelected(new FlagSelectedEventArgs(flag));
                BindUi(flag);
            }
        }

        private sealed class FlagTab
        {
            public FlagTab(IFlagDefinition definition, TabItem item, ContentControl content)
            {
                Definition = definition;
                Item = item;
                Content = content;
            }

            public IFlagDefinition Definition { get; }

            public TabItem Item { get; }

            public ContentControl Content { get; }

            public FlagViewModel ViewModel { get; set; }
        }
    }
}
