/*
 * Draws a group with each element in its own WrapPanelGrid, added to the given panel in turn,
 * instead of one shared grid; any Panel type is accepted. Each grid gets an Auto label column in
 * the ElementLabelWidth shared size group and a field column, and DrawElementOnGrid from the base
 * class fills it.
 */
using System.Windows;
using System.Windows.Controls;
using Frontend.Controls.WPF.WrapPanel.WrapPanel;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
    public class SimpleGroupViewModel : GroupViewModel
    {
        public SimpleGroupViewModel(IElementsGroup definition, bool isMultiEdit) : base(definition, isMultiEdit)
        {
        }

        public override void Draw(Panel groupPanel)
        {
            groupPanel.HorizontalAlignment = HorizontalAlignment.Stretch;

            for (var i = 0; i < ElementDefinitions.Count; i++)
            {
                var groupGrid = new WrapPanelGrid
                    { HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Top };
                groupPanel.Children.Add(groupGrid);

                var columnOneDef = new ColumnDefinition
                    { Width = GridLength.Auto, SharedSizeGroup = ElementLabelSizeGroupName };
                // The same label column is added both to the grid's shared-size column list and to
                // its ordinary columns.
                groupGrid.SharedSizeColumnDefinitions.Add(columnOneDef);
                groupGrid.ColumnDefinitions.Add(columnOneDef);
                groupGrid.ColumnDefinitions.Add(new ColumnDefinition());

                var elementDefinition = ElementDefinitions[i];
                // AddGridRows is not called here, so these grids get no row definitions from this
                // method.
                DrawElementOnGrid(elementDefinition, groupGrid, i);
            }
        }
    }
}
