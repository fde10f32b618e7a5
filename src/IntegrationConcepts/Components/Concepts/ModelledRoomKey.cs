namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Key value of a modelled room or space, matched against a planned room key.
    /// </summary>
    public class ModelledRoomKey : RoomKey
    {
        public ModelledRoomKey(object value) : base(value) { }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly ModelledRoomKey Empty = new ModelledRoomKey(null);
    }
}
