// Stands in for the value types of Atlassian.SDK (namespace Atlassian.Jira): named entities,
// versions and comparable strings, as the bug reporters set them.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Nodes;

namespace Atlassian.Jira
{
    /// <summary>
    /// A Jira entity given either by id (all digits) or by name.
    /// </summary>
    public abstract class JiraNamedEntity
    {
        protected JiraNamedEntity(string idOrName)
        {
            if (!string.IsNullOrEmpty(idOrName) && idOrName.All(char.IsDigit))
            {
                Id = idOrName;
            }
            else
            {
                Name = idOrName;
            }
        }

        public string Id { get; }

        public string Name { get; }

        internal JsonObject ToJson() => Id != null ? new JsonObject { ["id"] = Id } : new JsonObject { ["name"] = Name };

        public override string ToString() => Name ?? Id;
    }

    public class IssueType : JiraNamedEntity
    {
        public IssueType(string idOrName) : base(idOrName)
        {
        }

        public static implicit operator IssueType(string idOrName) => idOrName == null ? null : new IssueType(idOrName);
    }

    public class IssuePriority : JiraNamedEntity
    {
        public IssuePriority(string idOrName) : base(idOrName)
        {
        }

        public static implicit operator IssuePriority(string idOrName) => idOrName == null ? null : new IssuePriority(idOrName);
    }

    public class ProjectVersion
    {
        public ProjectVersion(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }

    public class ProjectVersionCollection : Collection<ProjectVersion>
    {
    }

    public class ComparableString : IComparable<ComparableString>, IEquatable<ComparableString>
    {
        public ComparableString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public static implicit operator ComparableString(string value) => value == null ? null : new ComparableString(value);

        public int CompareTo(ComparableString other) => string.Compare(Value, other?.Value, StringComparison.Ordinal);

        public bool Equals(ComparableString other) => other != null && string.Equals(Value, other.Value, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is ComparableString other ? Equals(other) : obj is string s && Value == s;

        public override int GetHashCode() => Value?.GetHashCode() ?? 0;

        public override string ToString() => Value;
    }
}
