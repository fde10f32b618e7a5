namespace Domain
{
    /// <summary>A room or room template that can carry a room data sheet.</summary>
    public abstract class GenericRoom : AbstractRoom
    {
        public RDSStatus RdsType { get; set; }

        /// <summary>The data-sheet template of an RDS room.</summary>
        public int? RdsTemplateId { get; set; }
    }
}
