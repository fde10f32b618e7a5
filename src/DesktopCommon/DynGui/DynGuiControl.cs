/*
 * Draws dynamic UI from a WindowCache into this user control and loads entity data for the ids in
 * Items. It follows the same path as the tab-control behavior. Style or cache changes build and
 * draw a new tabbed or flat view model and then reload the items. Items changes enable, disable or
 * redraw the view model, swap in a new FieldDataBinder and load each id into the matching field
 * data manager. Unlike the behavior, it hands the Style resources in its own Resources to the view
 * model as overrides, and it throws when managers and items differ in count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    public class DynGuiControl : UserControl
    {
        #region DependencyProperties

        /// <summary>
        /// Shares DrawerPropertiesChanged with WindowCache, so changing either one redraws and
        /// reloads.
        /// </summary>
        public static readonly DependencyProperty DrawingStyleProperty =
            DependencyProperty.Register(nameof(DrawingStyle), typeof(DrawerStyle), typeof(DynGuiControl), new PropertyMetadata(DrawerStyle.Tabbed, DrawerPropertiesChanged));

        public static readonly DependencyProperty WindowCacheProperty =
            DependencyProperty.Register(nameof(WindowCache), typeof(WindowCache), typeof(DynGuiControl), new PropertyMetadata(null, DrawerPropertiesChanged));
        
        /// <summary>
        /// Has no change callback; it is read when items load and must hold exactly as many entries
        /// as Items.
        /// </summary>
        public static readonly DependencyProperty FieldDataManagersProperty =
            DependencyProperty.Register(nameof(FieldDataManagers), typeof(IList<IFieldDataManager>), typeof(DynGuiControl), new PropertyMetadata(null));

        /// <summary>
        /// Fires only when a different list is assigned, not when ids are added to the same list.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register(nameof(Items), typeof(IList<int>), typeof(DynGuiControl), new PropertyMetadata(null, ItemsPropertyChanged));

        /// <summary>
        /// Replaced by a fresh binder on every item load.
        /// </summary>
        public static readonly DependencyProperty FieldDataBinderProperty =
            DependencyProperty.Register(nameof(FieldDataBinder), typeof(FieldDataBinder), typeof(DynGuiControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ViewFilterProperty =
            DependencyProperty.Register(nameof(ViewFilter), typeof(IViewFilter), typeof(DynGuiControl), new PropertyMetadata(null, ViewFilterPropertyChanged));
        
        public static readonly DependencyProperty CurrentHelpTextProperty =
            DependencyProperty.Register(nameof(CurrentHelpText), typeof(string), typeof(DynGuiControl), new PropertyMetadata(null));

        #endregion DependencyProperties

        #region Properties

        public DrawerStyle DrawingStyle { get => (DrawerStyle)GetValue(DrawingStyleProperty); set => SetValue(DrawingStyleProperty, value); }
        public WindowCache WindowCache { get => (WindowCache)GetValue(WindowCacheProperty); set => SetValue(WindowCacheProperty, value); }
        public IList<IFieldDataManager> FieldDataManagers { get => (IList<IFieldDataManager>)GetValue(FieldDataManagersProperty); set => SetValue(FieldDataManagersProperty, value); }
        public IList<int> Items { get => (IList<int>)GetValue(ItemsProperty); set => SetValue(ItemsProperty, value); }
        public FieldDataBinder FieldDataBinder { get => (FieldDataBinder)GetValue(FieldDataBinderProperty); set => SetValue(FieldDataBinderProperty, value); }
        public IViewFilter ViewFilter { get => (IViewFilter)GetValue(ViewFilterProperty); set => SetValue(ViewFilterProperty, value); }

        public string CurrentHelpText { get => (string)GetValue(CurrentHelpTextProperty); set => SetValue(CurrentHelpTextProperty, value); }

        /// <summary>
        /// Null until the first draw with a non-null WindowCache.
        /// </summary>
        private AbstractDynUIViewModel dynUiViewModel;

        public void SetSelectedTab(IFlagDefinition flag)
        {
            (dynUiViewModel as TabbedFlagsDynUIViewModel)?.SelectTab(flag, ViewFilter);
        }
        #endregion Properties

        #region Methods

        private static void DrawerPropertiesChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = (DynGuiControl) dependencyObject;
            // When WindowCache is null Draw does nothing, but items are still reloaded into the
            // existing view model if there is one.
            control.Draw();
            // With no items, ItemsPropertyChanged only disables the view model.
            ItemsPropertyChanged(control, new DependencyPropertyChangedEventArgs(ItemsProperty, control.Items, control.Items));
        }
        private static void ItemsPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = (DynGuiControl)dependencyObject;
            // WPF stores the new value before this callback runs, so the Draw below sees the new
            // count through Items.
            var items = (IList<int>)dependencyPropertyChangedEventArgs.NewValue;
            // As in the behavior, the view model may still be null here before the first draw.
            if (items == null || !items.Any())
            {
                control.dynUiViewModel?.Disable();
                return;
            }
            // Redraw when edit mode no longer matches the item count. The null test comes before
            // the view model's members are read.
            if (control.dynUiViewModel == null ||
                (control.dynUiViewModel.MultiEditMode && items.Count <= 1) || 
                (!control.dynUiViewModel.MultiEditMode && items.Count > 1))
                control.Draw();
            if (control.dynUiViewModel == null)
                return;
            // Re-enables a view model that an earlier empty Items disabled.
            if (control.dynUiViewModel.IsDisabled)
                control.dynUiViewModel.Enable();
            if (control.FieldDataBinder != null)
            {
                // The old binder is released and unhooked, so only the new binder handles
                // FlagSelected.
                control.FieldDataBinder.Release();
                control.dynUiViewModel.FlagSelected -= control.FieldDataBinder.OnFlagSelected;
            }

            control.FieldDataBinder = new FieldDataBinder(control.dynUiViewModel, control.FieldDataManagers);
            control.dynUiViewModel.FlagSelected += control.FieldDataBinder.OnFlagSelected;

            // This check runs after the binder swap, so when it throws the new binder is already
            // attached but no data has been loaded. For example, two managers and three ids throw
            // here.
            if (control.FieldDataManagers.Count != items.Count)
                throw new InvalidOperationException("Number of IFieldDataManagers must be equal to number of items");
            // Pairs ids with managers by position: items[i] loads into FieldDataManagers[i].
            for (int i = 0; i < items.Count; i++)
            {
                control.FieldDataManagers[i].LoadById(items[i]);
            }

            // Called once every manager holds its data.
            control.FieldDataBinder.Load();
        }

        private static void ViewFilterPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            var control = (DynGuiControl)dependencyObject;
            var filter = (IViewFilter) args.NewValue;
            if (filter != null)
            {
                control.dynUiViewModel?.ApplyViewFilter(filter);
            }
            else
            {
                control.dynUiViewModel?.ClearViewFilter();
            }
        }

        private void Draw()
        {
            // Without a cache nothing changes, and the earlier view model stays in use.
            if (WindowCache == null) return;
            if (DrawingStyle == DrawerStyle.Tabbed)
            {
                // The multi-edit argument is true only for more than one id, the same threshold
                // ItemsPropertyChanged checks.
                var tabVm = new TabbedFlagsDynUIViewModel(WindowCache, Items != null && Items.Count > 1);
                // Forwards tab changes through this control's SelectedTabChanged; the flat view
                // model is not hooked.
                tabVm.SelectedTabChanged += OnSelectedTabChanged;
                dynUiViewModel = tabVm;
            }
            else
            {
                dynUiViewModel = new FlatFlagsDynUIViewModel(WindowCache, Items != null && Items.Count > 1);
            }
            // Each resource whose value, looked up by the key's string form, is a Style is
            // registered under that string as a style override. Values of any other type are
            // skipped.
            foreach (var key in Resources.Keys)
            {
                var keyStr = key.ToString();
                var value = Resources[keyStr] as Style;
                if (value != null)
                    dynUiViewModel.RegisterStyleOverride(keyStr, value);
            }
            // Draws into this control itself.
            dynUiViewModel.Draw(this);
            if (ViewFilter != null)
            {
                // The current filter is applied to every new view model.
                dynUiViewModel.ApplyViewFilter(ViewFilter);
            }

            // Help text raised by the drawn elements flows into CurrentHelpText.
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
