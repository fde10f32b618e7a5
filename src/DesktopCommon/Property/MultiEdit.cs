namespace Desktop.Common.Property
{
    /// <summary>How many edited items the property pane still reads one by one.</summary>
    public static class MultiEdit
    {
        /// <summary>From this many selected items on the pane keeps to what the preload read (as the saver saves them in batches).</summary>
        public const int CutOffCount = 100;

        public static bool ShouldCutOff(int selectedCount) => selectedCount >= CutOffCount;
    }
}
