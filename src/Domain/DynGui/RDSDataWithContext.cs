namespace Domain.DynGui
{
    /// <summary>
    /// A room data-sheet value with where it comes from: Source names the table it was read from
    /// (rfp_data_room for a value of the room itself, rfp_data_zone for one inherited from a
    /// zone, "changed" for one from the change log), with the standard it is derived from.
    /// </summary>
    public class RDSDataWithContext : DynGuiData, IDynGuiContextData
    {
        public Room Room { get; set; }

        public string Source { get; set; }

        public string Zone { get; set; }

        public string ZoneType { get; set; }

        public bool HasStdData { get; set; }

        public string StdTextValue { get; set; }

        public decimal StdNumericValue { get; set; }

        public bool StdLogicValue { get; set; }

        public string StdHtmlValue { get; set; }
    }
}
