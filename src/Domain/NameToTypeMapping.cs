namespace Domain
{
    /// <summary>The name a domain type goes by where a type is stored or shown by name.</summary>
    public static class NameToTypeMapping
    {
        /// <summary>The type's own name ("Article" for <see cref="Article"/>).</summary>
        public static string GetNameForType<T>() => typeof(T).Name;
    }
}
