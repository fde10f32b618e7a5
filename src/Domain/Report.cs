using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// A report definition: the DynGui report flag it belongs to, the module it lists, who made it
    /// and whether others see it.
    /// </summary>
    public class Report : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>The report flag of the report DynGui definition ("20", "21", ...).</summary>
        public string FlagNumber { get; set; }

        /// <summary>The module whose items it lists: "equipment" or "room".</summary>
        public string Module { get; set; }

        public bool Shared { get; set; }

        public bool BuiltIn { get; set; }

        /// <summary>User name of the creator.</summary>
        public string CreatedBy { get; set; }

        public string StaticChoices { get; set; }

        /// <summary>The RDL data source query of an RDL report.</summary>
        public string Rdl { get; set; }

        /// <summary>Id of the report level the report is filed under, 0 for the top.</summary>
        public int ParentId { get; set; }
    }
}
