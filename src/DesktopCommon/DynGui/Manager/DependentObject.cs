namespace Desktop.Common.DynGui.Manager
{
    using Domain.DynGui;

    /// <summary>
    /// A changed value of a selection field, queued until the layout is saved: the stored data
    /// that holds <see cref="OldValue"/> is then changed to <see cref="NewValue"/>, or deleted when
    /// the new value is empty.
    /// </summary>
    public sealed class DependentObject
    {
        public DependentObject(FieldCache field, string oldValue, string newValue)
        {
            Field = field;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public FieldCache Field { get; }

        public string OldValue { get; }

        public string NewValue { get; }
    }
}
