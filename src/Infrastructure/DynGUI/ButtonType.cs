namespace Infrastructure.DynGUI
{
    /// <summary>What a button field does; stored as the field's gui number.</summary>
    public enum ButtonType
    {
        None = 0,
    }
}
