using Frontend.WPF.Property;
using Frontend.WPF.PropertyChanged;
using Infrastructure.Property.Model;

namespace Desktop.Common.Property
{
    /// <summary>
    /// One row of a property control: the value being edited for its definition. A rule of the
    /// properties provider that targets the row (<see cref="Rule"/>) overrides the definition's
    /// read-only state.
    /// </summary>
    public class PropertyRow : PropertyChangedImpl, IProperty
    {
        private object value;

        /// <param name="isReadOnly">True when a provider of the loaded items forbids editing the row.</param>
        public PropertyRow(IDisplayablePropertyDefinition definition, object value, bool isReadOnly = false)
        {
            Definition = definition;
            this.value = value;
            IsReadOnly = isReadOnly || definition.IsReadOnly;
        }

        public IDisplayablePropertyDefinition Definition { get; }

        public object Value
        {
            get => value;
            set
            {
                if (Equals(this.value, value))
                    return;
                this.value = value;
                HasChanged = true;
                Notify();
                ValueChanged?.Invoke(this);
            }
        }

        public bool HasChanged { get; set; }

        public bool IsReadOnly { get; private set; }

        public Frontend.Controls.WPF.Property.IPropertyAction Rule { get; set; }

        internal event System.Action<PropertyRow> ValueChanged;

        public void RefreshReadOnly()
        {
            IsReadOnly = Rule?.PropertyShouldNowBeReadOnly ?? Definition.IsReadOnly;
            Notify(nameof(IsReadOnly));
        }
    }
}
