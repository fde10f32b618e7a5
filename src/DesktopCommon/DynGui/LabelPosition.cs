namespace Desktop.Common.DynGui
{
    /// <summary>Where a field shows its own label (the field's LabelShow): 1 left of the value, 2 right of it.</summary>
    public static class LabelPosition
    {
        public const int None = 0;
        public const int Left = 1;
        public const int Right = 2;
    }
}
