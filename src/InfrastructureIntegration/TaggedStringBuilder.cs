/*
 * Groups string entries under string tags and renders them as text. Each tag maps to a collection
 * of its entries, and entries are kept in the order added, duplicates included. Removing the last
 * entry of a tag removes the tag, so every stored tag always has at least one entry. The suffix
 * and the two separators only affect rendering.
 */
using Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infrastructure.Integration
{
    public class TaggedStringBuilder
    {
        private readonly IDictionary<string, ICollection<string>> data = new Dictionary<string, ICollection<string>>();
        private string tagSuffix;
        private string entrySeparator;
        private string tagSeparator;

        public TaggedStringBuilder(string tagSuffix = "", string entrySeparator = "", string tagSeparator = "")
        {
            TagSuffix = tagSuffix;
            EntrySeparator = entrySeparator;
            TagSeparator = tagSeparator;
        }

        /// <summary>
        /// A null value is stored as an empty string, so rendering never joins with a null
        /// separator.
        /// </summary>
        public string TagSuffix { get { return tagSuffix; } set { tagSuffix = value ?? string.Empty; } }

        public string EntrySeparator { get { return entrySeparator; } set { entrySeparator = value ?? string.Empty; } }

        public string TagSeparator { get { return tagSeparator; } set { tagSeparator = value ?? string.Empty; } }

        public IReadOnlyDictionary<string, IReadOnlyCollection<string>> Get()
        {
            return data.ToDictionary(kv => kv.Key, kv => kv.Value as IReadOnlyCollection<string>);
        }

        public void Add(string tag, string entry)
        {
            // Rejects null tags and entries before touching the dictionary; duplicate entries are
            // kept.
            if (tag == null) { throw new ArgumentNullException("tag"); }
            if (entry == null) { throw new ArgumentNullException("entry"); }

            ICollection<string> entries;
            if (!data.TryGetValue(tag, out entries))
            {
                data.Add(tag, new Collection<string> { entry });
                return;
            }

            entries.Add(entry);
        }

        public void AddRange(string tag, IEnumerable<string> entries)
        {
            // Each entry goes through Add, so a null entry throws after the entries before it were
            // already added.
            entries.ForEach(e => Add(tag, e));
        }

        public bool Remove(string tag)
        {
            return data.Remove(tag);
        }

        public bool Remove(string tag, string entry)
        {
            ICollection<string> entries;
            if (!data.TryGetValue(tag, out entries)) { return false; }

            var res = entries.Remove(entry);
            // Dropping the emptied tag keeps the rule that every stored tag has at least one
            // entry, so no bare "tag: " is rendered.
            if (res && entries.Empty()) { data.Remove(tag); }
            return res;
        }

        public void Clear()
        {
            data.Clear();
        }

        public string ToString(string tag)
        {
            ICollection<string> entries;
            if (!data.TryGetValue(tag, out entries)) { throw new KeyNotFoundException("The specified tag '" + tag + "' does not exist."); }
            // Example: tag "OS" with entries "a" and "b", suffix ": " and separator ", " gives
            // "OS: a, b". An unknown tag throws instead of returning an empty string.
            return tag + TagSuffix + string.Join(EntrySeparator, entries);
        }

        public override string ToString()
        {
            // Each tag is rendered as in ToString(tag), then the results are joined with
            // TagSeparator; an empty builder gives an empty string.
            return string.Join(TagSeparator, data.Select(x => x.Key + TagSuffix + string.Join(EntrySeparator, x.Value)));
        }
    }
}
