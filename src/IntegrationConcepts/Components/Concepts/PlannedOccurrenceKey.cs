namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Key value of a planned occurrence (the configured key attribute), matched against a modelled instance key.
    /// </summary>
    public class PlannedOccurrenceKey : InstanceKey
    {
        public PlannedOccurrenceKey(object value) : base(value) { }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly PlannedOccurrenceKey Empty = new PlannedOccurrenceKey(null);
    }
}
