using System;
using Integration.Concepts.ElementData;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// A built-in attribute every application offers whose value is computed when a sync runs
    /// (e.g. the current date); it cannot be written.
    /// </summary>
    public class CustomAttributeDefinition : ExternalAttributeDefinitionCommon
    {
        private readonly Func<ElementValue> getValue;

        public CustomAttributeDefinition(string stringId, FormattableString label, FormattableString groupLabel, FormattableString description, Func<ElementValue> getValue)
            : base(stringId, label, groupLabel, description)
        {
            this.getValue = getValue;
            IsReadOnly = true;
        }

        public ElementValue GetValue()
        {
            return getValue();
        }
    }
}
