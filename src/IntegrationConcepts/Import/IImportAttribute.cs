using Infrastructure.ORM.Attribute;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// A database attribute that imported values (from a spreadsheet or a model) can be written
    /// to: the value is converted, then validated against the item, then set.
    /// </summary>
    public interface IImportAttribute
    {
        string StringId { get; }

        AttributeDefinition AttributeDefinition { get; }

        IImportValueConverter Converter { get; }

        IImportValidator Validator { get; }

        string LabelShort { get; }

        string LabelLong { get; }
    }
}
