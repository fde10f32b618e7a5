namespace Domain
{
    /// <summary>
    /// How a room takes part in the room data sheets (the room's rfp_type): a plain room, a room
    /// whose sheet comes from a data-sheet template, the template kinds themselves.
    /// </summary>
    public enum RDSStatus
    {
        None = 0,

        /// <summary>A room whose data sheet is taken from its data-sheet template.</summary>
        RDSRoom = 1,

        /// <summary>A data sheet only: read-only in the room's sheet.</summary>
        RDS = 2,

        /// <summary>A basis sheet: values are standards the rooms may overwrite.</summary>
        RDSBasis = 3,

        /// <summary>A room taken from a data-sheet template that may not be edited.</summary>
        NonEditableRDSRoom = 4,
    }
}
