namespace Frontend.WPF.Visibility
{
    /// <summary>
    /// The visibility a rule reports, in the three states a WPF element knows.
    /// </summary>
    public enum ObjectVisibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
