/*
 * Lays out a group's elements on a two-column Grid, one row per element in definition order.
 * Labels go in the first column, which is Auto-sized and shares its width through
 * ElementLabelWidth. Fields go in the second column. Row heights come from the elements'
 * percentage field heights. Each element's fields are drawn by an ElementViewModel into a
 * DockPanel. In multi-edit mode that panel is wrapped in a checkbox panel. Date and time elements
 * can instead get a small grid with the label above the fields, spanning both columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infrastructure;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    public class GroupViewModel : AbstractGroupViewModel
    {
        /// <summary>
        /// Label columns with this name in the same shared size scope get one common width, so
        /// labels of different groups line up.
        /// </summary>
        public const string ElementLabelSizeGroupName = "ElementLabelWidth";

        /// <summary>
        /// The element order here is the row order: element k is drawn in grid row k.
        /// </summary>
        protected readonly List<IElementDefinition> ElementDefinitions;
        private readonly bool isMultiEdit;

        public GroupViewModel(IElementsGroup definition, bool isMultiEdit) : base(definition)
        {
            ElementDefinitions = definition.GroupElements.ToList();
            this.isMultiEdit = isMultiEdit;
        }

        public override void Draw(Panel groupPanel)
        {
            var groupGrid = groupPanel as Grid;
            // Only a Grid can hold the label and field columns and the per-element rows.
            if (groupGrid == null)
            {
                throw new ArgumentException("ElementsDrawer has to draw on a Grid", nameof(groupPanel));
            }

            groupGrid.ColumnDefinitions.Add(
                new ColumnDefinition
                    { Width = GridLength.Auto, SharedSizeGroup = ElementLabelSizeGroupName });
            groupGrid.ColumnDefinitions.Add(new ColumnDefinition());

            // Rows must exist before DrawElementOnGrid places elements by row index.
            AddGridRows(groupGrid);

            for (var i = 0; i < ElementDefinitions.Count; i++)
            {
                var elementDefinition = ElementDefinitions[i];
                DrawElementOnGrid(elementDefinition, groupGrid, i);
            }
        }

        /// <summary>
        /// i is the grid row for this element; AddGridRows created one row per element in the same
        /// order.
        /// </summary>
        protected void DrawElementOnGrid(IElementDefinition element, Grid groupGrid, int i)
        {
            var hasNoLabel = false;
            Grid groupForElement = null;

            // Only the first field decides the layout. It must be Time, DateTime or Date, and also
            // have GuiLogic set or belong to an element without a label. When hasNoLabel is set
            // and a label exists, the label goes above the fields instead of in column 0.
            var singleFieldDef = element.Fields.FirstOrDefault();
            if (singleFieldDef != null)
                if (singleFieldDef.Type == FieldDataType.Time ||
                    singleFieldDef.Type == FieldDataType.DateTime ||
                    singleFieldDef.Type == FieldDataType.Date)
                    if (singleFieldDef.GuiLogic || string.IsNullOrEmpty(element.Label))
                        hasNoLabel = true;

            var vm = new ElementViewModel(element, isMultiEdit);

            // An element without a label gets no TextBlock, and its column 0 cell stays empty
            // unless the fields span it.
            if (!string.IsNullOrEmpty(element.Label))
            {
                var labelElement = new TextBlock {Text = element.Label, VerticalAlignment = VerticalAlignment.Top};
                labelElement.SetResourceReference(FrameworkElement.StyleProperty, "ElementLabel");
                vm.LabelElement = labelElement;

                if (hasNoLabel)
                {
                    // hasNoLabel is for Date and Date&Time Elements which are formatted vertically. Create another grid
                    groupForElement = new Grid();
                    // The Auto row holds the label and the star row gives the fields the rest of
                    // the height.
                    groupForElement.RowDefinitions.Add(new RowDefinition
                        { Height = new GridLength(1, GridUnitType.Auto) });
                    groupForElement.RowDefinitions.Add(new RowDefinition
                        { Height = new GridLength(1, GridUnitType.Star) });

                    Grid.SetRow(labelElement, 0);
                    groupForElement.Children.Add(labelElement);
                }
                else
                {
                    // In the normal case the label sits in column 0 of the element's own row.
                    Grid.SetRow(labelElement, i);
                    Grid.SetColumn(labelElement, 0);

                    // Put in field with the definition label
                    groupGrid.Children.Add(labelElement);
                }
            }

            var dockPanel = new DockPanel();
            Panel fieldsPanel = dockPanel;
            // In multi-edit mode the checkbox panel wraps the fields; a date label grid in
            // groupForElement then holds that panel below the label.
            if (isMultiEdit)
            {
                // The checkbox panel wraps the DockPanel, and toggling it calls EnableEditing on
                // the element view model.
                var multiPanel = new MultiEditPanel(dockPanel);
                fieldsPanel = multiPanel;
                multiPanel.EnablePanelChanged += enable => { vm.EnableEditing(enable); };
            }
            // The wrapping order matters: the multi-edit panel is placed first, so the label grid
            // ends up outermost with the checkbox beside the fields under the label.
            if (groupForElement != null)
            {
                Grid.SetRow(fieldsPanel, 1);
                groupForElement.Children.Add(fieldsPanel);
                fieldsPanel = groupForElement;
            }

            // The outermost wrapper is the panel placed in the group grid.
            Grid.SetRow(fieldsPanel, i);
            // With no separate label column in use, the fields span both columns.
            if (hasNoLabel)
            {
                Grid.SetColumn(fieldsPanel, 0);
                Grid.SetColumnSpan(fieldsPanel, 2);
            }
            else
                Grid.SetColumn(fieldsPanel, 1);

            groupGrid.Children.Add(fieldsPanel);

            // FieldsPanel is the outermost wrapper, but vm.Draw receives the inner DockPanel, so
            // the fields are drawn inside any wrappers.
            vm.FieldsPanel = fieldsPanel;
            vm.Draw(dockPanel);

            Elements.Add(vm);
        }

        /// <summary>
        /// Each element with percentage fields gets a star row weighted by its share of the group
        /// total. A total of 50 gives ratio 2, so an element with 20 gets 40*. Elements with no
        /// positive percentage height get Auto rows. A total of zero or less leaves ratio at 1.
        /// </summary>
        private void AddGridRows(Grid groupGrid)
        {
            var totalPercentHeight = ElementDefinitions
                .SelectMany(c => c.Fields)
                .Where(c => c.HeightIsPercentage)
                .Sum(i => i.Height);

            var ratio = 1d;
            if (totalPercentHeight > 0)
                ratio = 100.0 / totalPercentHeight;

            foreach (var elementDefinition in ElementDefinitions)
            {
                var effectiveElementHeight = elementDefinition.Fields
                    .Where(c => c.HeightIsPercentage)
                    .Sum(i => i.Height);

                var rowDefinition = groupGrid.RowDefinitions;
                if (effectiveElementHeight <= 0)
                {
                    rowDefinition.Add(new RowDefinition{Height = GridLength.Auto});
                }
                else
                {
                    rowDefinition.Add(
                        new RowDefinition
                            { Height = new GridLength(Math.Abs(effectiveElementHeight * ratio), GridUnitType.Star) });
                }
            }
        }

        // Reqired as multi-edit has a checkbox
        private class MultiEditPanel : DockPanel
        {
            /// <summary>
            /// Starting with an empty handler lets OnEnablePanelChanged call the event even when
            /// nothing has subscribed.
            /// </summary>
            public event Action<bool> EnablePanelChanged = enable => { };

            /// <summary>
            /// The checkbox is docked left and the inner panel, added last, fills the remaining
            /// space. Both start off: the checkbox unchecked and the inner panel disabled.
            /// </summary>
            public MultiEditPanel(Panel inner)
            {
                var checkbox = new CheckBox
                {
                    Name = "checkbox",
                    Margin = new Thickness(0, 5, 5, 0),
                    IsThreeState = false,
                    IsChecked = false
                };

                checkbox.Checked += (o, ea) => { OnEnablePanelChanged(inner, checkbox); };
                checkbox.Unchecked += (o, ea) => { OnEnablePanelChanged(inner, checkbox); };
                inner.IsEnabled = false;
                checkbox.VerticalAlignment = VerticalAlignment.Top;
                Children.Add(checkbox);
                Children.Add(inner);
                DockPanel.SetDock(checkbox, Dock.Left);
            }

            /// <summary>
            /// A null IsChecked counts as unchecked. Subscribers are told first, and the inner
            /// panel's IsEnabled is updated after them.
            /// </summary>
            private void OnEnablePanelChanged(Panel inner, CheckBox checkbox)
            {
                var enable = (checkbox.IsChecked != null && checkbox.IsChecked.Value);
                EnablePanelChanged(enable);
                inner.IsEnabled = enable;
            }
        }
    }
}
