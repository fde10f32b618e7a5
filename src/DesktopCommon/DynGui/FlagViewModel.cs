/*
 * Builds the WPF layout of one flag from its group definitions. Groups are placed in grid columns
 * by their 1-based ColumnPosition and stacked in rows by RowPosition. Each group gets a styled
 * GroupGrid, wrapped in a titled GroupBox when framed or in a borderless Border otherwise. A
 * GroupViewModel draws the group's elements into that grid and is added to Groups. Row heights
 * come from the fields' percentage heights, scaled per column. Setting ReadOnly forwards the value
 * to every data element whose own field definition is not read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;

namespace Desktop.Common.DynGui
{
    public class FlagViewModel : AbstractFlagViewModel
    {
        /// <summary>
        /// A new list filled from definition.Groups once, in the constructor; Draw works only on
        /// this list.
        /// </summary>
        private readonly List<IGroupDefinition> groupDefinitions;
        private bool isReadOnly;

        public FlagViewModel(IFlagDefinition definition, bool multiEditMode) : base(multiEditMode)
        {
            Definition = definition;
            var defGroups = definition.Groups;
            groupDefinitions = new List<IGroupDefinition>();
            foreach (var g in defGroups)
                groupDefinitions.Add(g);
        }

        /// <summary>
        /// get: Definition of this flag
        /// </summary>
        public IFlagDefinition Definition { get; }

        public bool ReadOnly
        {
            get => isReadOnly;
            set
            {
                isReadOnly = value;
                // Elements whose field definition is read-only are skipped, so they stay read-only
                // even when ReadOnly is set to false.
                DataElements.Where(e => !e.FieldDefinition.ReadOnly)
                    .ForEach(e => { e.IsReadOnly = value; });
            }
        }

        internal void Draw(ContentControl window)
        {
            // With no groups the host is left untouched; this return also keeps Max in DrawColumns
            // off an empty sequence, which would throw.
            if (!groupDefinitions.Any())
                return;

            // Cycle makes Tab wrap from the last focusable element back to the first inside the
            // window.
            KeyboardNavigation.SetTabNavigation(window, KeyboardNavigationMode.Cycle);

            DrawColumns(window);
        }

        /// <summary>
        /// The row's star weight is the sum of the group's percentage field heights times the
        /// column factor, e.g. fields of 30 and 20 with factor 1 give 50*. A group with no
        /// percentage fields gets an Auto row sized to its content.
        /// </summary>
        private GridLength GetGridHeight(IElementsGroup group, double columnTotalPercentHeight)
        {
            var fields = group.GroupElements.SelectMany(c => c.Fields)
                .Where(c => c.HeightIsPercentage).AsList();

            if (!fields.Any())
                return GridLength.Auto;

            return new GridLength(fields.Sum(c => c.Height) * columnTotalPercentHeight, GridUnitType.Star);
        }

        /// <summary>
        /// Returns the factor used by GetGridHeight. If a column's percentages total 150, the
        /// factor is 100/150, so a group with 60 becomes 40* and the column adds up to 100. Totals
        /// from 1 to 100 give factor 1. A total of zero or less returns 100.
        /// </summary>
        private double CalculateColumnTotalPercentHeight(IGroupDefinition[] columnGroups)
        {
            double columnTotalPercentHeight = columnGroups.Sum(j => j.GroupElements.SelectMany(p => p.Fields)
                .Where(c => c.HeightIsPercentage)
                .Sum(p => p.Height));

            if (columnTotalPercentHeight <= 0)
                return 100;
            return columnTotalPercentHeight > 100 ? (100 / columnTotalPercentHeight) : 1;
        }


        private void DrawColumns(ContentControl window)
        {
            // ColumnPosition is 1-based, so the highest position is the column count. A position
            // with no groups still gets an empty column.
            var maxColumns = groupDefinitions.Max(g => g.ColumnPosition);

            var columnGrid = new FlagColumnGrid();
            window.Content = columnGrid;

            for (var i = 0; i < maxColumns; i++)
            {
                // Create new grid for each column.  Takes up propotionate amount of settings page
                var columnWidth = Math.Round(100.0 / maxColumns, 0);
                // Every column gets the same rounded star width (3 columns give 33* each), so the
                // columns still share the width equally.
                var colDef = new ColumnDefinition
                {
                    Width = new GridLength(columnWidth, GridUnitType.Star)
                };
                columnGrid.ColumnDefinitions.Add(colDef);
            }

            // There is one row, and each column's content grid sits in row 0.
            columnGrid.RowDefinitions.Add(new RowDefinition());

            DrawRows(columnGrid, maxColumns);
        }


        private void DrawRows(Panel columnGrid, int columns)
        {
            // Row out the content of each column from 1 to however many
            for (var i = 0; i < columns; i++)
            {
                var columnContent = new Grid();
                Grid.SetColumn(columnContent, i);
                Grid.SetRow(columnContent, 0);
                columnGrid.Children.Add(columnContent);

                // Making each column a shared size scope aligns the "ElementLabelWidth" label
                // columns of all groups in that column, but not across columns.
                Grid.SetIsSharedSizeScope(columnContent, true);

                // Loop index i maps to ColumnPosition i + 1. After sorting, the j-th group goes in
                // grid row j whatever its RowPosition value, so gaps in RowPosition collapse.
                // Groups with equal RowPosition keep their definition order.
                var columnGroups = groupDefinitions.Where(def => def.ColumnPosition == i + 1)
                    .OrderBy(def => def.RowPosition)
                    .ToArray();

                var columnTotalPercentHeight = CalculateColumnTotalPercentHeight(columnGroups);

                for (var j = 0; j < columnGroups.Length; j++)
                {
                    // Add row on the grid
                    var rowContent = new RowDefinition();
                    columnContent.RowDefinitions.Add(rowContent);

                    // Draws in each element group
                    var g = columnGroups[j];
                    GroupGrid groupGrid = new GroupGrid
                    {
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch
                    };

                    // The style is looked up by resource key, so a later change to the "GroupGrid"
                    // resource is also applied.
                    groupGrid.SetResourceReference(FrameworkElement.StyleProperty, "GroupGrid");

                    FrameworkElement groupContainer;
                    if (g.IsFramed)
                    {
                        var groupBox = new GroupBox();
                        groupContainer = groupBox;

                        groupBox.Header = g.Label;
                        groupBox.Content = groupGrid;
                        groupBox.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    }
                    else
                    {
                        var border = new Border();
                        groupContainer = border;
                        border.Child = groupGrid;
                        border.BorderThickness = new Thickness(0);
                    }

                    // This uses the column factor computed above for the same columnGroups.
                    rowContent.Height = GetGridHeight(g, columnTotalPercentHeight);

                    Grid.SetColumn(groupContainer, 0);
                    Grid.SetRow(groupContainer, j);

                    columnContent.Children.Add(groupContainer);

                    // The group view model gets the wrapper (GroupBox or Border) as well as the
                    // inner grid it draws into.
                    var groupVm = new GroupViewModel(g, MultiEditMode) { GroupContainer = groupContainer };
                    groupVm.Draw(groupGrid);

                    Groups.Add(groupVm);
                }
            }
        }

        /// <summary>
        /// Has no members of its own; gives the group's content grid its own Grid type.
        /// </summary>
        internal class GroupGrid : Grid
        {
        }
    }
}
