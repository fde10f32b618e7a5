using Infrastructure.ORM;

namespace Domain.DynGui
{
    /// <summary>A field row of a DynGui definition (a *_field table).</summary>
    public class DynGuiField : DbParametricItem, IFieldKey
    {
        public string FlagNo { get; set; }

        public string GroupNo { get; set; }

        public string GroupElementNo { get; set; }

        public string FieldNo { get; set; }

        public string Description { get; set; }

        /// <summary>The type code (see Infrastructure.FieldDataTypeHelper).</summary>
        public string Type { get; set; }

        public string Label { get; set; }

        public int Position { get; set; }

        public bool ReadOnly { get; set; }

        public string[] DataEnum { get; set; }

        public string[] DisabledBy { get; set; }

        public string Guid { get; set; }
    }
}
