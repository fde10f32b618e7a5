using Integration.Concepts.ElementData;

namespace Integration.Concepts.Model
{
    /// <summary>
    /// An item of an external application (a model element, a room in a web service) whose
    /// attribute values can be read.
    /// </summary>
    public interface IReadOnlyExternalItem
    {
        string Id { get; }

        string Label { get; }

        bool ElementHasParam(IExternalAttributeDefinition externalAttributeDefinition);

        ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition);

        ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition, IGetElementValueRequestType getValueAsRequestType);
    }
}
