namespace Torvoza.Galtenix
{
    /// <summary>
    /// The data structure representing a diff is a List of Diff objects:
    /// {Diff(Operation.DELETE, "Hello"), Diff(Operation.INSERT, "Goodbye"),
    ///  Diff(Operation.EQUAL, " world.")}
    /// which means: delete "Hello", add "Goodbye" and keep " world."
    /// </summary>
    public enum Operation
    {
        /// <summary>
        /// Declaration order fixes the underlying values: DELETE 0, INSERT 1, EQUAL 2.
        /// </summary>
        DELETE, INSERT, EQUAL
    }
}
