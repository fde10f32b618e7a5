using System;

namespace Infrastructure
{
    /// <summary>Combines the hash codes of the values an object's equality rests on.</summary>
    public static class HashCodeHelper
    {
        public static int Generate(params object[] values)
        {
            var hash = new HashCode();
            foreach (var value in values)
            {
                hash.Add(value);
            }

            return hash.ToHashCode();
        }
    }
}
