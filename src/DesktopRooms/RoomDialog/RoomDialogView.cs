using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Desktop.Common.DynGui;
using Frontend.WPF.Dialogs;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>
    /// The room dialog, shared by rooms and room
    /// templates: the view model of the given type, made by the container, is its DataContext. It
    /// shows the room's tabs (the general information tab with the room's number, name, description
    /// and data sheet, the equipment lists and the equipment-type list), and buttons that step to the
    /// previous and next room.
    /// </summary>
    public class RoomDialogView : DialogWindow
    {
        public RoomDialogView(Type viewModelType)
        {
            DataContext = Frontend.Infrastructure.DI.Container.Instance.Get(viewModelType);
            SetBinding(TitleProperty, new Binding("Title") { Mode = BindingMode.OneWay });
            Width = 480;
            Height = 320;

            var tabs = new TabControl { Margin = new Thickness(8) };
            tabs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Tabs"));
            tabs.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedTab") { Mode = BindingMode.TwoWay });
            tabs.DisplayMemberPath = nameof(ITabsViewModel.Header);
            tabs.Resources.Add(new DataTemplateKey(typeof(RoomGeneralInformationTabViewModel)), GeneralInformationTemplate());
            tabs.Resources.Add(new DataTemplateKey(typeof(RoomEquipmentListTabViewModel)), ListTemplate(nameof(RoomEquipmentListTabViewModel.Occurrences),
                ("LANG_NUMBER", "ClassificationNumber"), ("LANG_NAME", "Article.Name"), ("LANG_QUANTITY", "Quantity")));
            tabs.Resources.Add(new DataTemplateKey(typeof(RoomEquipmentTypeListTabViewModel)), ListTemplate(nameof(RoomEquipmentTypeListTabViewModel.Lists),
                ("LANG_EQUIPMENT_LIST", "Key"), ("LANG_TYPE", "Value")));

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            buttons.Children.Add(CommandButton("<", "GoPrevCommand"));
            buttons.Children.Add(CommandButton(">", "GoNextCommand"));

            var content = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            content.Children.Add(buttons);
            content.Children.Add(tabs);
            Content = content;
        }

        private static DataTemplate GeneralInformationTemplate()
        {
            var fields = new FrameworkElementFactory(typeof(StackPanel));
            fields.SetValue(MarginProperty, new Thickness(8));
            AddField(fields, "LANG_NUMBER", nameof(RoomGeneralInformationTabViewModel.Number));
            AddField(fields, "LANG_NAME", nameof(RoomGeneralInformationTabViewModel.Name));
            AddField(fields, "LANG_DESCRIPTION", nameof(RoomGeneralInformationTabViewModel.Description));
            // The room's data sheet, loaded by the room's id through the data-sheet field data manager.
            var dataSheet = new FrameworkElementFactory(typeof(DynGuiControl));
            dataSheet.SetValue(DynGuiControl.DrawingStyleProperty, DynGuiControl.DrawerStyle.Flat);
            dataSheet.SetBinding(DynGuiControl.WindowCacheProperty, new Binding(nameof(RoomGeneralInformationTabViewModel.WindowCache)));
            dataSheet.SetBinding(DynGuiControl.FieldDataManagersProperty, new Binding(nameof(RoomGeneralInformationTabViewModel.FieldDataManagers)));
            dataSheet.SetBinding(DynGuiControl.ItemsProperty, new Binding(nameof(RoomGeneralInformationTabViewModel.VOItems)));
            dataSheet.SetBinding(DynGuiControl.FieldDataBinderProperty, new Binding(nameof(RoomGeneralInformationTabViewModel.FieldDataBinder)) { Mode = BindingMode.TwoWay });
            fields.AppendChild(dataSheet);
            var save = new FrameworkElementFactory(typeof(Button));
            save.SetValue(ContentControl.ContentProperty, Languages.Language.GetLang("LANG_SAVE"));
            save.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            save.SetBinding(Button.CommandProperty, new Binding(nameof(RoomGeneralInformationTabViewModel.SaveCommand)));
            fields.AppendChild(save);
            return new DataTemplate { VisualTree = fields };
        }

        /// <summary>A read-only grid over the tab's list, one column a (caption, property path).</summary>
        private static DataTemplate ListTemplate(string items, params (string Caption, string Path)[] columns)
        {
            var list = new FrameworkElementFactory(typeof(ListView));
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(items));
            var view = new GridView();
            foreach (var column in columns)
                view.Columns.Add(new GridViewColumn { Header = Languages.Language.GetLang(column.Caption), DisplayMemberBinding = new Binding(column.Path) });
            list.SetValue(ListView.ViewProperty, view);
            return new DataTemplate { VisualTree = list };
        }

        private static void AddField(FrameworkElementFactory panel, string label, string property)
        {
            var caption = new FrameworkElementFactory(typeof(TextBlock));
            caption.SetValue(TextBlock.TextProperty, Languages.Language.GetLang(label));
            var value = new FrameworkElementFactory(typeof(TextBox));
            value.SetValue(TextBox.IsReadOnlyProperty, true);
            value.SetBinding(TextBox.TextProperty, new Binding(property) { Mode = BindingMode.OneWay });
            panel.AppendChild(caption);
            panel.AppendChild(value);
        }

        private static Button CommandButton(string text, string command)
        {
            var button = new Button { Content = text, MinWidth = 40, Margin = new Thickness(4, 0, 0, 0) };
            button.SetBinding(Button.CommandProperty, new Binding(command));
            return button;
        }
    }
}
