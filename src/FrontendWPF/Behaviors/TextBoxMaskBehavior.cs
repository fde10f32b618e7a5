using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Frontend.WPF.Behaviors
{
    /// <summary>
    /// Attached properties that make a TextBox a number field: only digits, one decimal separator
    /// (for Double) and a leading minus may be typed, at most MaximumLength digits; the Mask is the
    /// format item the number is shown in (e.g. "0:#,0.00").
    /// </summary>
    public static class TextBoxMaskBehavior
    {
        public enum ValueTypes
        {
            Integer,
            Double
        }

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.RegisterAttached("Mask", typeof(string), typeof(TextBoxMaskBehavior), new PropertyMetadata(null, OnMaskChanged));

        public static readonly DependencyProperty MaximumLengthProperty =
            DependencyProperty.RegisterAttached("MaximumLength", typeof(int), typeof(TextBoxMaskBehavior), new PropertyMetadata(0));

        public static readonly DependencyProperty ValueTypeProperty =
            DependencyProperty.RegisterAttached("ValueType", typeof(ValueTypes), typeof(TextBoxMaskBehavior), new PropertyMetadata(ValueTypes.Double));

        public static string GetMask(DependencyObject obj) => (string)obj.GetValue(MaskProperty);

        public static void SetMask(DependencyObject obj, string value) => obj.SetValue(MaskProperty, value);

        public static int GetMaximumLength(DependencyObject obj) => (int)obj.GetValue(MaximumLengthProperty);

        public static void SetMaximumLength(DependencyObject obj, int value) => obj.SetValue(MaximumLengthProperty, value);

        public static ValueTypes GetValueType(DependencyObject obj) => (ValueTypes)obj.GetValue(ValueTypeProperty);

        public static void SetValueType(DependencyObject obj, ValueTypes value) => obj.SetValue(ValueTypeProperty, value);

        /// <summary>Whether the text may stand in the box: a number of the value type with at most maximumLength digits (0: any).</summary>
        public static bool IsValidText(string text, ValueTypes valueType, int maximumLength, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(text) || text == culture.NumberFormat.NegativeSign)
                return true;
            var format = culture.NumberFormat;
            var digits = 0;
            var separators = 0;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (char.IsDigit(c))
                    digits++;
                else if (i == 0 && format.NegativeSign.IndexOf(c) >= 0)
                    continue;
                else if (valueType == ValueTypes.Double && format.NumberDecimalSeparator.IndexOf(c) >= 0)
                    separators++;
                else if (format.NumberGroupSeparator.IndexOf(c) >= 0)
                    continue;
                else
                    return false;
            }
            return separators <= 1 && (maximumLength <= 0 || digits <= maximumLength);
        }

        private static void OnMaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBox box)) return;
            box.PreviewTextInput -= OnPreviewTextInput;
            DataObject.RemovePastingHandler(box, OnPasting);
            if (e.NewValue == null) return;
            box.PreviewTextInput += OnPreviewTextInput;
            DataObject.AddPastingHandler(box, OnPasting);
        }

        private static void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var box = (TextBox)sender;
            var text = box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.Text);
            e.Handled = !IsValidText(text, GetValueType(box), GetMaximumLength(box), CultureInfo.CurrentCulture);
        }

        private static void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            var box = (TextBox)sender;
            var pasted = e.DataObject.GetData(typeof(string)) as string;
            var text = box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, pasted ?? string.Empty);
            if (pasted == null || !IsValidText(text, GetValueType(box), GetMaximumLength(box), CultureInfo.CurrentCulture))
                e.CancelCommand();
        }
    }
}
