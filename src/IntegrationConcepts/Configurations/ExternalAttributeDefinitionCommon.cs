using System;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// An external attribute described by its id, label, group and description; the texts are
    /// read in the current language. Two definitions are the same when their ids are.
    /// </summary>
    public class ExternalAttributeDefinitionCommon : IExternalAttributeDefinition, IEquatable<IExternalAttributeDefinition>
    {
        private readonly FormattableString label;
        private readonly FormattableString groupLabel;
        private readonly FormattableString description;

        public ExternalAttributeDefinitionCommon(string stringId, FormattableString label, FormattableString groupLabel, FormattableString description = null)
        {
            StringId = stringId;
            this.label = label;
            this.groupLabel = groupLabel;
            this.description = description;
        }

        public string StringId { get; }

        public string Label => label?.ToString();

        public string GroupLabel => groupLabel?.ToString();

        public string Description => description?.ToString();

        public bool IsReadOnly { get; set; }

        public bool Equals(IExternalAttributeDefinition other)
        {
            return other != null && string.Equals(StringId, other.StringId, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return obj is IExternalAttributeDefinition other && Equals(other);
        }

        public override int GetHashCode()
        {
            return StringId == null ? 0 : StringId.GetHashCode();
        }

        public override string ToString()
        {
            return Label ?? StringId;
        }
    }
}
