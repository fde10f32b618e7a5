using Infrastructure.ORM;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// Gives, for an attribute of one item type, how imported values are written to it; null for
    /// an attribute that takes no imported values.
    /// </summary>
    public interface IImportAttributeProvider
    {
        IImportAttribute GetImportAttribute(IAttributeDefinition attributeDefinition);
    }
}
