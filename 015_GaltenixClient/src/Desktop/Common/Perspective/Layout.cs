namespace Desktop.Common.Perspective
{
    /// <summary>A pane layout a perspective can take; one of each perspective's layouts is its default.</summary>
    public class Layout
    {
        public bool IsDefaultForType { get; set; }
    }
}
