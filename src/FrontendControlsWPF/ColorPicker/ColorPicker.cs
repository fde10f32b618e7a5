using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Frontend.Controls.WPF.ColorPicker
{
	/// <summary>
	/// A drop-down of the named colours; the chosen one is <see cref="CurrentColor"/>, and each
	/// change of it raises <see cref="ColorChanged"/>.
	/// </summary>
	public class ColorPicker : ComboBox
	{
		public static readonly DependencyProperty CurrentColorProperty = DependencyProperty.Register(
			nameof(CurrentColor), typeof(Color), typeof(ColorPicker),
			new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentColorChanged));

		public static readonly RoutedEvent ColorChangedEvent = EventManager.RegisterRoutedEvent(
			nameof(ColorChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPicker));

		private bool syncing;

		public ColorPicker()
		{
			foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				var color = (Color)property.GetValue(null);
				Items.Add(new ComboBoxItem
				{
					Tag = color,
					ToolTip = property.Name,
					Content = new Rectangle { Width = 16, Height = 12, Fill = new SolidColorBrush(color), Stroke = Brushes.Gray }
				});
			}
			SyncSelection(CurrentColor);
		}

		public Color CurrentColor
		{
			get => (Color)GetValue(CurrentColorProperty);
			set => SetValue(CurrentColorProperty, value);
		}

		public event RoutedPropertyChangedEventHandler<Color> ColorChanged
		{
			add => AddHandler(ColorChangedEvent, value);
			remove => RemoveHandler(ColorChangedEvent, value);
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);
			if (!syncing && SelectedItem is ComboBoxItem { Tag: Color color })
			{
				CurrentColor = color;
			}
		}

		private static void OnCurrentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var picker = (ColorPicker)d;
			picker.SyncSelection((Color)e.NewValue);
			picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, (Color)e.NewValue, ColorChangedEvent));
		}

		private void SyncSelection(Color color)
		{
			syncing = true;
			SelectedItem = Items.OfType<ComboBoxItem>().FirstOrDefault(i => i.Tag is Color c && c == color);
			syncing = false;
		}
	}
}
