using System;
using System.Collections.Generic;

namespace Infrastructure.Data
{
    /// <summary>
    /// The parameters of one statement, filled with a collection initializer:
    /// <c>new ParamDictionary { { "id", id } }</c>.
    /// </summary>
    public class ParamDictionary : Dictionary<string, object>, IParamDictionary
    {
        /// <summary>
        /// No parameters. A new instance each time, so a caller that adds to it changes nothing shared.
        /// </summary>
        public static ParamDictionary Empty => new ParamDictionary();

        public ParamDictionary()
        {
        }

        public ParamDictionary(IEnumerable<KeyValuePair<string, object>> parameters)
        {
            foreach (var parameter in parameters)
                this[parameter.Key] = parameter.Value;
        }
    }

    public static class ParamDictionaryExtensions
    {
        public static ParamDictionary ToParamDictionary<T>(this IEnumerable<T> source, Func<T, string> keySelector, Func<T, object> valueSelector)
        {
            var dictionary = new ParamDictionary();
            foreach (var item in source)
                dictionary.Add(keySelector(item), valueSelector(item));

            return dictionary;
        }
    }
}
