namespace Domain
{
    /// <summary>
    /// Ids of the room properties that are not a column of their own, as attribute
    /// configurations store them.
    /// </summary>
    public static class RoomPropertyMapperIds
    {
        /// <summary>The room's data sheet state (RDS, formerly RFP, type), text of <see cref="RDSStatus"/>.</summary>
        public const string RdsStatus = "rds_status";
    }
}
