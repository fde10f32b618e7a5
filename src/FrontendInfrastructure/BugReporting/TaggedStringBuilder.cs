/*
 * Collects string entries grouped under tags and renders them as text. Add and AddRange append
 * entries to a per-tag list, creating the list on first use. Remove drops a whole tag or a single
 * entry, and deletes the tag once its list becomes empty. ToString renders a tag as tag +
 * TagSuffix + entries joined by EntrySeparator, and the parameterless overload joins every tag's
 * piece with TagSeparator. The three format strings can be changed at any time and are read only
 * when text is rendered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.BugReporting
{
    public class TaggedStringBuilder
    {
        private string tagSuffix;
        private string entrySeparator;
        private string tagSeparator;

        /// <summary>
        /// A Collection allows repeats, so the same entry added twice under one tag is kept twice.
        /// </summary>
        private readonly IDictionary<string, ICollection<string>> data = new Dictionary<string, ICollection<string>>();

        public TaggedStringBuilder(string tagSuffix = "", string entrySeparator = "", string tagSeparator = "")
        {
            this.TagSuffix = tagSuffix;
            this.EntrySeparator = entrySeparator;
            this.TagSeparator = tagSeparator;
        }

        /// <summary>
        /// Null is normalized to an empty string, so this getter and both separator getters never
        /// return null.
        /// </summary>
        public string TagSuffix
        {
            get { return this.tagSuffix; }
            set { this.tagSuffix = value ?? string.Empty; }
        }

        public string EntrySeparator
        {
            get { return this.entrySeparator; }
            set { this.entrySeparator = value ?? string.Empty; }
        }

        public string TagSeparator
        {
            get { return this.tagSeparator; }
            set { this.tagSeparator = value ?? string.Empty; }
        }

        /// <summary>
        /// Builds a new dictionary, so later tag additions don't appear in it, but each value is
        /// the live entry collection cast to read-only.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyCollection<string>> Get()
        {
            return this.data.ToDictionary(kv => kv.Key, kv => kv.Value as IReadOnlyCollection<string>);
        }

        public void Add(string tag, string entry)
        {
            if (tag == null) throw new ArgumentNullException("tag");
            if (entry == null) throw new ArgumentNullException("entry"); 

            ICollection<string> entries;
            if (!this.data.TryGetValue(tag, out entries))
            {
                this.data.Add(tag, new System.Collections.ObjectModel.Collection<string> {entry});
            }
            else
            {
                entries.Add(entry);
            }
        }

        public void AddRange(string tag, System.Collections.Generic.IEnumerable<string> entries)
        {
            entries.ForEach(e => this.Add(tag, e));
        }

        public bool Remove(string tag)
        {
            return this.data.Remove(tag);
        }

        public bool Remove(string tag, string entry)
        {
            ICollection<string> entries;
            if (!this.data.TryGetValue(tag, out entries))
            {
                return false;
            }

            // Removes one occurrence only; for example, entries [a, a] after Remove(tag, a) leave
            // [a] and the tag stays.
            var result = entries.Remove(entry);
            // Dropping an emptied tag keeps ToString from printing a bare tag with no entries.
            if (result && entries.Empty())
            {
                this.data.Remove(tag);
            }
            return result;
        }

        public void Clear()
        {
            this.data.Clear();
        }

        public string ToString(string tag)
        {
            ICollection<string> entries;
            if (!this.data.TryGetValue(tag, out entries))
            {
                throw new KeyNotFoundException("The specified tag '" + tag + "' does not exist.");
            }

            // Example: tag "Env", suffix ": ", separator ", " and entries [x, y] give "Env: x, y".
            return tag + this.TagSuffix + string.Join(this.EntrySeparator, entries);
        }

        public override string ToString()
        {
            return string.Join(this.TagSeparator, this.data.Select(x => x.Key + this.TagSuffix + string.Join(this.EntrySeparator, x.Value)));
        }
    }
}
