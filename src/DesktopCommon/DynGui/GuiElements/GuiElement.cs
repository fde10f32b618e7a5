using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements
{
    /// <summary>
    /// One drawn DynGui field: holds the field's value (bound two-way to its control), its read-only
    /// state, its mark and the control that shows it. The value set from code (loading) does not
    /// count as a change; a value the control writes back through its binding does.
    /// </summary>
    public abstract class GuiElement : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(GuiElement), new PropertyMetadata(null, OnValuePropertyChanged));

        private FrameworkElement control;
        private Border visualElement;
        private bool isReadOnly;
        private bool settingFromCode;
        private bool changedByControl;

        protected GuiElement(IFieldDefinition fieldDefinition)
        {
            FieldDefinition = fieldDefinition;
        }

        public IFieldDefinition FieldDefinition { get; }

        public object Value
        {
            get => GetValue(ValueProperty);
            set
            {
                settingFromCode = true;
                try
                {
                    SetValue(ValueProperty, value);
                }
                finally
                {
                    settingFromCode = false;
                }
            }
        }

        /// <summary>True once the control has written a value back since the element was drawn.</summary>
        public virtual bool HasChanged => changedByControl;

        /// <summary>The control that shows the value; it gets the field's width and height.</summary>
        public FrameworkElement Control
        {
            get => control;
            protected set
            {
                control = value;
                if (control == null) return;
                control.Width = FieldDefinition != null && FieldDefinition.Width > 0 ? FieldDefinition.Width : DefaultWidth;
                if (FieldDefinition != null && FieldDefinition.Height > 0 && !FieldDefinition.HeightIsPercentage)
                    control.Height = FieldDefinition.Height;
                control.VerticalAlignment = VerticalAlignment.Top;
                if (visualElement != null) visualElement.Child = control;
                ApplyBackground();
            }
        }

        /// <summary>What is put into the panel: the control inside a border that shows the mark.</summary>
        public FrameworkElement VisualElement => visualElement ??= new Border { Child = control, BorderThickness = new Thickness(0), VerticalAlignment = VerticalAlignment.Top };

        public virtual bool IsResizable => false;

        protected virtual double DefaultWidth => 100.0;

        public bool IsReadOnly
        {
            get => isReadOnly;
            set
            {
                isReadOnly = value;
                SetReadOnly(value);
            }
        }

        /// <summary>Set by a lazily bound element; Bind runs it once the element is shown.</summary>
        protected Action BindAction { get; set; }

        protected Action<object> UnbindAction { get; set; }

        public bool IsBound { get; private set; }

        public void Bind()
        {
            if (IsBound || BindAction == null) return;
            BindAction();
            IsBound = true;
        }

        public void Unbind(object dataContext = null)
        {
            if (!IsBound) return;
            UnbindAction?.Invoke(dataContext);
            IsBound = false;
        }

        public bool IsMarked { get; private set; }

        /// <summary>Null, an empty text and an unticked box count as empty.</summary>
        public virtual bool IsEmpty()
        {
            var value = Value;
            return value == null || (value is string text && text.Length == 0) || (value is bool flag && !flag);
        }

        /// <summary>Frames the control in the brush; the text (if any) becomes the frame's tool tip.</summary>
        public void Mark(Brush brush, string toolTip)
        {
            var border = (Border)VisualElement;
            border.BorderBrush = brush;
            border.BorderThickness = new Thickness(1);
            border.ToolTip = string.IsNullOrEmpty(toolTip) ? null : toolTip;
            IsMarked = true;
        }

        public void RemoveMark()
        {
            if (visualElement != null)
            {
                visualElement.BorderBrush = null;
                visualElement.BorderThickness = new Thickness(0);
                visualElement.ToolTip = null;
            }
            IsMarked = false;
        }

        public void EnableEditing(bool enable)
        {
            if (control != null) control.IsEnabled = enable;
        }

        public new virtual bool Focus()
        {
            return control != null && control.Focus();
        }

        protected abstract void SetReadOnly(bool value);

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == BackgroundProperty)
                ApplyBackground();
        }

        private void ApplyBackground()
        {
            switch (control)
            {
                case System.Windows.Controls.Control c:
                    if (Background == null) c.ClearValue(BackgroundProperty); else c.Background = Background;
                    break;
                case Panel p:
                    p.Background = Background;
                    break;
            }
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (GuiElement)d;
            if (!element.settingFromCode)
                element.changedByControl = true;
        }
    }
}
