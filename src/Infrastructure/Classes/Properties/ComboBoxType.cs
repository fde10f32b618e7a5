namespace Infrastructure.Classes.Properties
{
    /// <summary>Edit style of a choice field; stored as the field's gui number.</summary>
    public enum ComboBoxType
    {
        RadioButtonClassic = 1,
        RadioButtonNoBorder = 2,
        RadioButtonNoBorderHorizontal = 3,
        ComboBoxClassic = 4,
        ComboBoxEditable = 6,
    }
}
