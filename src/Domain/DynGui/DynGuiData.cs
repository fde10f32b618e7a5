using Infrastructure.ORM;

namespace Domain.DynGui
{
    /// <summary>
    /// The stored value of one DynGui field for one item: a row of a *_data table keyed by the
    /// field's four numbers, with a column per kind of value.
    /// </summary>
    public class DynGuiData : DbParametricItem, IFieldKey
    {
        public string FlagNo { get; set; }

        public string GroupNo { get; set; }

        public string GroupElementNo { get; set; }

        public string FieldNo { get; set; }

        public string TextValue { get; set; }

        public decimal NumericValue { get; set; }

        public bool LogicValue { get; set; }

        /// <summary>The formatted text of a text area; TextValue then holds its plain text.</summary>
        public string HtmlValue { get; set; }
    }

    /// <summary>
    /// The stored value of one DynGui field whose definition rows are of type
    /// <typeparamref name="TField"/> (e.g. MidafenDataField, the tdb_field rows).
    /// </summary>
    public class DynGuiData<TField> : DynGuiData
        where TField : DynGuiField
    {
    }
}
