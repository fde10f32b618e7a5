namespace Frontend.Infrastructure.Progress
{
    /// <summary>
    /// Where an operation stands: the current value within an optional range. A value reported
    /// without a range keeps the range reported before it.
    /// </summary>
    public readonly struct ProgressValue
    {
        public ProgressValue(double current)
            : this(null, current, null)
        {
        }

        public ProgressValue(double? minimum, double current, double? maximum)
        {
            Minimum = minimum;
            Current = current;
            Maximum = maximum;
        }

        public double? Minimum { get; }

        public double Current { get; }

        public double? Maximum { get; }

        /// <summary>
        /// Nothing reported yet: no current value and no maximum.
        /// </summary>
        public bool IsZero => Current == 0 && (Maximum ?? 0) == 0;

        /// <summary>
        /// The current value has not left the start of the range.
        /// </summary>
        public bool IsMinimum => Minimum.HasValue && Current <= Minimum.Value;
    }
}
