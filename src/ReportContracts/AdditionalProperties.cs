/*
 * String-keyed dictionary of arbitrary values that Newtonsoft reads and writes as a JSON object of
 * key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonDictionaryAttribute]
    [Description("custom key value pairs - can be referenced by $key in report.")]
    public sealed class AdditionalProperties : Dictionary<string, object>
    {
        /// <summary>
        /// Ordinal comparison makes keys case-sensitive, so "Key" and "key" are separate entries.
        /// </summary>
        public AdditionalProperties()
            : base((IEqualityComparer<string>)StringComparer.Ordinal)
        {
            // No implementation
        }
    }
}
