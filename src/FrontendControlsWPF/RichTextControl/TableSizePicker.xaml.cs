/*
 * Shows an 8 by 10 grid of rectangles from which the user picks a table size with the mouse.
 * Moving over a cell first resets every cell to thin black strokes, then marks the block from the
 * top-left cell to the hovered cell in blue and shows its size as "columns x rows". Leaving the
 * grid clears both. A left click runs the bound Command with the clicked size, clamped to the
 * grid.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Frontend.WPF.Utils;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.RichTextBoxCommands;

namespace Frontend.Controls.WPF.RichTextControl
{
    /// <summary>
    /// Interaction logic for TableSizePicker.xaml
    /// </summary>
    public partial class TableSizePicker : UserControl
    {
        /// <summary>
        /// Rows and columns of cells; the mouse handlers use these bounds for resetting and
        /// clamping.
        /// </summary>
        private const int RowsCount = 8;
        private const int ColumnsCount = 10;

        [Bindable(true)]
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(TableSizePicker));
        
        public TableSizePicker()
        {
            InitializeComponent();
            // The designer gets no cells, so the XAML preview shows an empty grid.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                PopulateGridWithCells();
            }
        }

        private void PopulateGridWithCells()
        {
            for (var i = 0; i < RowsCount; i++)
            {
                for (var j = 0; j < ColumnsCount; j++)
                {
                    var rectangle = new Rectangle();
                    rectangle.VerticalAlignment = VerticalAlignment.Stretch;
                    rectangle.HorizontalAlignment = HorizontalAlignment.Stretch;
                    rectangle.Stroke = new SolidColorBrush(Colors.Black);
                    rectangle.Fill = new SolidColorBrush(Colors.White);
                    rectangle.Margin = new Thickness(0.1);
                    rectangle.StrokeThickness = 0.1;
                    Grid.SetRow(rectangle, i);
                    Grid.SetColumn(rectangle, j);
                    grid.Children.Add(rectangle);
                }
            }
        }
        
        /// <summary>
        /// Only cells whose row and column are both at or below the given limits change, which
        /// covers the rectangle from the top-left cell to (lastRow, lastCol).
        /// </summary>
        private void ColorAllAffectedRectangles(int lastRow, int lastCol, Color color)
        {
            for (int i = 0; i < grid.Children.Count; i++)
            {
                var rectangle = (Rectangle)grid.Children[i];
                if (Grid.GetColumn(rectangle) <= lastCol && Grid.GetRow(rectangle) <= lastRow)
                {
                    rectangle.Stroke = new SolidColorBrush(color);

                    // Black is the idle look, with a thin stroke and a wider margin; any other
                    // colour marks the selection with a thicker stroke.
                    if (color == Colors.Black)
                    {
                        rectangle.Margin = new Thickness(0.2);
                        rectangle.StrokeThickness = 0.1;
                    }
                    else
                    {
                        rectangle.Margin = new Thickness(0.1);
                        rectangle.StrokeThickness = 0.5;    
                    }
                }
            }
        }
        
        private void GridMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePosition = e.GetPosition((Grid)sender);
            // 20 is the cell size set in the XAML. A point at (45, 65) gives row 3 and column 2,
            // shown as "3 x 4" (columns x rows).
            int row = (int)mousePosition.Y / 20;
            int column = (int)mousePosition.X / 20;

            // A pointer beyond the last row or column matches no cell, so the highlight and the
            // size text keep their last values.
            foreach (Rectangle rectangle in grid.Children)
            {
                if (Grid.GetRow(rectangle) == row && Grid.GetColumn(rectangle) == column)
                {
                    var lastRow = Grid.GetRow(rectangle);
                    var lastCol = Grid.GetColumn(rectangle);
                    // Resetting the whole grid first clears cells from an earlier, larger
                    // selection before the smaller block is coloured.
                    ColorAllAffectedRectangles(RowsCount - 1, ColumnsCount - 1, Colors.Black);
                    ColorAllAffectedRectangles(lastRow, lastCol, Colors.Blue);
                    textBlock.Text = $"{lastCol + 1} x {lastRow + 1}";
                }
            }
        }

        private void GridMouseLeave(object sender, MouseEventArgs e)
        {
            ColorAllAffectedRectangles(RowsCount - 1, ColumnsCount - 1, Colors.Black);
            textBlock.Text = string.Empty;
        }

        private void GridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Without a bound Command a click does nothing, and the blue highlight also stays.
            if (Command != null)
            {
                ColorAllAffectedRectangles(RowsCount - 1, ColumnsCount - 1, Colors.Black);
                Point mousePosition = e.GetPosition((Grid)sender);
                // Clicks past the grid edge are clamped: a click at (250, 170) gives row 8 and
                // column 12, clamped to 7 and 9, so the command receives 8 and 10.
                int row = System.Math.Min((int)mousePosition.Y / 20, RowsCount - 1);
                int column = System.Math.Min((int)mousePosition.X / 20, ColumnsCount - 1);
                Command.Execute(new InsertTableCommandParameter(row + 1, column + 1));
            }
        }
    }
}
