namespace Desktop.Common.Focus
{
    /// <summary>The rules by which a perspective moves the keyboard focus between its panes.</summary>
    public interface IFocusRules
    {
    }
}
