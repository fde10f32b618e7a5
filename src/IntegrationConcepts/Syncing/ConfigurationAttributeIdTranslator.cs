using System;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// Translates ids through the dictionary a subclass gives: stored id (key) to current id
    /// (value).
    /// </summary>
    public abstract class ConfigurationAttributeIdTranslator : IConfigAttributeIdTranslator
    {
        public string TranslateId(string id)
        {
            if (id == null)
            {
                return null;
            }

            return GetTranslateIdsDictionary().TryGetValue(id, out var translated) ? translated : id;
        }

        /// <summary>
        /// Values are compared ignoring case; when several stored ids give the same current id,
        /// the first is taken.
        /// </summary>
        public string InverseTranslateId(string id)
        {
            if (id == null)
            {
                return null;
            }

            var stored = GetTranslateIdsDictionary().FirstOrDefault(pair => string.Equals(pair.Value, id, StringComparison.OrdinalIgnoreCase));
            return stored.Key ?? id;
        }

        protected abstract IReadOnlyDictionary<string, string> GetTranslateIdsDictionary();
    }
}
