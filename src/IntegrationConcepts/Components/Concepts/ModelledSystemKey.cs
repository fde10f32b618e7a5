namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Key value of a modelled system, matched against a planned system key.
    /// </summary>
    public class ModelledSystemKey : SystemKey
    {
        public ModelledSystemKey(object value) : base(value) { }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly ModelledSystemKey Empty = new ModelledSystemKey(null);
    }
}
