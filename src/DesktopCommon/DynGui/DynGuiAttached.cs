/*
 * Attaches to a TabControl, fills it with dynamic UI built from a WindowCache and loads entity
 * data for the ids in Items. Changing the drawing style or the cache builds a new tabbed or flat
 * view model and draws it into the control. Changing Items enables or disables that view model,
 * redraws it when single or multi edit mode no longer fits, swaps in a fresh FieldDataBinder and
 * loads each id into the field data manager at the same position. The view filter and help text
 * pass between the bound properties and the current view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.WPF.Behaviors;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    public class DynGuiAttached : BlendBehaviorBase<TabControl>
    {
        #region DependencyProperties

        /// <summary>
        /// DrawingStyle and WindowCache share one callback, so changing either one redraws and then
        /// reloads the current items.
        /// </summary>
        public static readonly DependencyProperty DrawingStyleProperty =
            DependencyProperty.Register(nameof(DrawingStyle), typeof(DrawerStyle), typeof(DynGuiAttached), new PropertyMetadata(DrawerStyle.Tabbed, DrawerPropertiesChanged));
        public static readonly DependencyProperty WindowCacheProperty =
            DependencyProperty.Register(nameof(WindowCache), typeof(WindowCache), typeof(DynGuiAttached), new PropertyMetadata(null, DrawerPropertiesChanged));
        /// <summary>
        /// Has no change callback; the list is read only when items load. It is paired with Items
        /// by index, so it needs at least as many entries as there are ids.
        /// </summary>
        public static readonly DependencyProperty FieldDataManagersProperty =
            DependencyProperty.Register(nameof(FieldDataManagers), typeof(IList<IFieldDataManager>), typeof(DynGuiAttached), new PropertyMetadata(null));
        /// <summary>
        /// WPF raises this callback only when a different value is assigned, so adding ids to the
        /// same list instance does not reload.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register(nameof(Items), typeof(IList<int>), typeof(DynGuiAttached), new PropertyMetadata(null, ItemsPropertyChanged));
        /// <summary>
        /// Replaced by a new binder on every item load, so a binding on this property sees each
        /// replacement.
        /// </summary>
        public static readonly DependencyProperty FieldDataBinderProperty =
            DependencyProperty.Register(nameof(FieldDataBinder), typeof(FieldDataBinder), typeof(DynGuiAttached), new PropertyMetadata(null));
        public static readonly DependencyProperty ViewFilterProperty =
            DependencyProperty.Register(nameof(ViewFilter), typeof(IViewFilter), typeof(DynGuiAttached), new PropertyMetadata(null, ViewFilterPropertyChanged));
        /// <summary>
        /// Passed to the view model's Draw. With no change callback, a new value takes effect only
        /// at the next draw.
        /// </summary>
        public static readonly DependencyProperty InsertTabsAtIndexProperty =
            DependencyProperty.Register(nameof(InsertTabsAtIndex), typeof(int), typeof(DynGuiAttached), new FrameworkPropertyMetadata(-1));

        public static readonly DependencyProperty CurrentHelpTextProperty =
            DependencyProperty.Register(nameof(CurrentHelpText), typeof(string), typeof(DynGuiAttached), new PropertyMetadata(null));

        #endregion DependencyProperties

        #region Properties

        /// <summary>
        /// Null until the first draw with a non-null WindowCache; each later draw replaces it.
        /// </summary>
        private AbstractDynUIViewModel dynUiViewModel;

        public DrawerStyle DrawingStyle { get => (DrawerStyle)GetValue(DrawingStyleProperty); set => SetValue(DrawingStyleProperty, value); }
        public WindowCache WindowCache { get => (WindowCache)GetValue(WindowCacheProperty); set => SetValue(WindowCacheProperty, value); }
        public IList<IFieldDataManager> FieldDataManagers { get => (IList<IFieldDataManager>)GetValue(FieldDataManagersProperty); set => SetValue(FieldDataManagersProperty, value); }
        public IList<int> Items { get => (IList<int>)GetValue(ItemsProperty); set => SetValue(ItemsProperty, value); }
        public FieldDataBinder FieldDataBinder { get => (FieldDataBinder)GetValue(FieldDataBinderProperty); set => SetValue(FieldDataBinderProperty, value); }
        public IViewFilter ViewFilter { get => (IViewFilter)GetValue(ViewFilterProperty); set => SetValue(ViewFilterProperty, value); }
        public int InsertTabsAtIndex { get => (int)GetValue(InsertTabsAtIndexProperty); set => SetValue(InsertTabsAtIndexProperty, value); }

        public string CurrentHelpText { get => (string)GetValue(CurrentHelpTextProperty); set => SetValue(CurrentHelpTextProperty, value); }

        /// <summary>
        /// Does nothing when the view model is the flat one or when nothing has been drawn yet.
        /// </summary>
        public void SetSelectedTab(FlagCache flag)
        {
            (dynUiViewModel as TabbedFlagsDynUIViewModel)?.SelectTab(flag, ViewFilter);
        }
        #endregion Properties

        #region Methods

        private static void DrawerPropertiesChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var behavior = (DynGuiAttached)dependencyObject;
            // Draw returns early when WindowCache is null, leaving any previous view model in
            // place.
            behavior.Draw();
            // With no items, ItemsPropertyChanged only disables the view model.
            ItemsPropertyChanged(dependencyObject, new DependencyPropertyChangedEventArgs(ItemsProperty, behavior.Items, behavior.Items));
        }
        private static void ItemsPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var behavior = (DynGuiAttached)dependencyObject;
            // WPF has already stored this list in Items when the callback runs, so the Draw below
            // also sees the new count.
            var items = (IList<int>) dependencyPropertyChangedEventArgs.NewValue;
            if (items == null || !items.Any())
            {
                behavior.dynUiViewModel?.Disable();
                return;
            }
            // Items set before any draw, for example before WindowCache is bound, are loaded when
            // the draw happens.
            if (behavior.dynUiViewModel == null)
                return;
            // Redraws when the edit mode no longer fits the item count, for example when a view
            // model drawn for three ids now receives one.
            if ((behavior.dynUiViewModel.MultiEditMode && items.Count <= 1) ||
                (!behavior.dynUiViewModel.MultiEditMode && items.Count > 1) ||
                behavior.dynUiViewModel == null)
                behavior.Draw();
            // Re-enables a view model that an earlier empty Items disabled.
            if (behavior.dynUiViewModel.IsDisabled)
                behavior.dynUiViewModel.Enable();
            if (behavior.FieldDataBinder != null)
            {
                // The old binder is released and unhooked before a new one is created, so only one
                // binder answers FlagSelected.
                behavior.FieldDataBinder.Release();
                behavior.dynUiViewModel.FlagSelected -= behavior.FieldDataBinder.OnFlagSelected;
            }

            behavior.FieldDataBinder = new FieldDataBinder(behavior.dynUiViewModel, behavior.FieldDataManagers);
            behavior.dynUiViewModel.FlagSelected += behavior.FieldDataBinder.OnFlagSelected;

            // Pairs ids with managers by position: items[0] loads into FieldDataManagers[0],
            // items[1] into FieldDataManagers[1], and so on.
            for (int i = 0; i < items.Count; i++)
            {
                behavior.FieldDataManagers[i].LoadById(items[i]);
            }

            // Runs after every manager has loaded its id, so the binder works on loaded data.
            behavior.FieldDataBinder.Load();
        }

        private static void ViewFilterPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var behavior = (DynGuiAttached)dependencyObject;
            var filter = (IViewFilter)args.NewValue;
            // If the filter is set before Draw has run, Draw applies it later.
            if (filter != null)
            {
                behavior.dynUiViewModel?.ApplyViewFilter(filter);
            }
            else
            {
                behavior.dynUiViewModel?.ClearViewFilter();
            }
        }

        private void Draw()
        {
            // With no cache nothing is drawn, and the earlier view model stays in use.
            if (WindowCache == null) return;
            if (DrawingStyle == DrawerStyle.Tabbed)
            {
                // The second argument is true only when Items holds more than one id.
                // ItemsPropertyChanged checks MultiEditMode against the same threshold.
                var tabVm = new TabbedFlagsDynUIViewModel(WindowCache, Items != null && Items.Count > 1);
                // Tab changes are forwarded through this behavior's SelectedTabChanged event; the
                // flat view model is not hooked.
                tabVm.SelectedTabChanged += OnSelectedTabChanged;
                dynUiViewModel = tabVm;
            }
            else
            {
                dynUiViewModel = new FlatFlagsDynUIViewModel(WindowCache, Items != null && Items.Count > 1);
            }

            // Draws into the attached TabControl at InsertTabsAtIndex, which defaults to -1.
            dynUiViewModel.Draw(AssociatedObject, InsertTabsAtIndex);
            // The current filter is applied to every new view model, not only the first.
            if (ViewFilter != null)
            {
                dynUiViewModel.ApplyViewFilter(ViewFilter);
            }

            // Help text raised by the drawn elements is written into CurrentHelpText, where
            // bindings can pick it up.
            dynUiViewModel.ShowElementHelpText += s => CurrentHelpText = s;
        }

        public event Action<IFlagDefinition> SelectedTabChanged;

        private void OnSelectedTabChanged(IFlagDefinition flag)
        {
            SelectedTabChanged?.Invoke(flag);
        }

        #endregion Methods

        /// <summary>
        /// Tabbed is the registered default of DrawingStyle.
        /// </summary>
        public enum DrawerStyle
        {
            Tabbed,
            Flat
        }
    }
}
