using System;
using Integration.Concepts.ElementData;

namespace Integration.Concepts.Model
{
    /// <summary>
    /// An item of an external application whose attribute values can also be written; written
    /// values take effect on CommitChanges.
    /// </summary>
    public interface IExternalItem : IReadOnlyExternalItem
    {
        bool IsKeyParamDefined { get; }

        bool IsEditable { get; }

        bool CommitChanges(bool skipMissingAttributes = false, bool skipReadOnlyAttributes = false);

        bool SetElementValue(ElementValue value, IExternalAttributeDefinition toDefinition, bool skipMissingParam = false, bool skipReadOnlyParam = false, Action<string> onError = null);
    }
}
