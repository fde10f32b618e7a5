namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Key value of a planned room, matched against a modelled room key.
    /// </summary>
    public class PlannedRoomKey : RoomKey
    {
        public PlannedRoomKey(object value) : base(value) { }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly PlannedRoomKey Empty = new PlannedRoomKey(null);
    }
}
