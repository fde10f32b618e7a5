namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Key value of a planned system, matched against a modelled system key.
    /// </summary>
    public class PlannedSystemKey : SystemKey
    {
        public PlannedSystemKey(object value) : base(value) { }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly PlannedSystemKey Empty = new PlannedSystemKey(null);
    }
}
