using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// One entry of an applicable-to limitation: a category path, stored as its parts joined
    /// by '#'.
    /// </summary>
    public interface IIdentifier
    {
        string Key { get; }

        string PartOne { get; }

        IReadOnlyList<string> Parts { get; }
    }

    /// <summary>
    /// The entries of an applicable-to limitation.
    /// </summary>
    public interface IIdentifierCollection : IEnumerable<IIdentifier>
    {
        /// <summary>
        /// The best fit of any entry to the item's category path.
        /// </summary>
        ConfigMatchType IsMatch(IHaveCategory item);
    }

    public class StringIdentifier : IIdentifier
    {
        public StringIdentifier(string[] parts)
        {
            Parts = parts ?? Array.Empty<string>();
        }

        public string Key => string.Join("#", Parts);

        public string PartOne => Parts.FirstOrDefault();

        public IReadOnlyList<string> Parts { get; }

        public override string ToString()
        {
            return Key;
        }
    }

    public class IdentifierCollection : IIdentifierCollection
    {
        private readonly IReadOnlyList<IIdentifier> identifiers;

        public IdentifierCollection(IEnumerable<IIdentifier> identifiers)
        {
            this.identifiers = identifiers.ToList();
        }

        /// <summary>
        /// Parts compare ignoring case: all parts equal to the whole path fit as ObjectPath,
        /// parts equal to a leading part of the path as CategoryOnlyMatch.
        /// </summary>
        public ConfigMatchType IsMatch(IHaveCategory item)
        {
            var path = item?.CategoryPath ?? Array.Empty<string>();
            var best = ConfigMatchType.None;
            foreach (var identifier in identifiers)
            {
                var parts = identifier.Parts;
                if (parts.Count == 0 || parts.Count > path.Count)
                {
                    continue;
                }

                if (!parts.Select((part, i) => string.Equals(part, path[i], StringComparison.OrdinalIgnoreCase)).All(equal => equal))
                {
                    continue;
                }

                if (parts.Count == path.Count)
                {
                    return ConfigMatchType.ObjectPath;
                }

                best = ConfigMatchType.CategoryOnlyMatch;
            }

            return best;
        }

        public IEnumerator<IIdentifier> GetEnumerator()
        {
            return identifiers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
