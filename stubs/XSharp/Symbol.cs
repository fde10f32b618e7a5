// Stand-in for the X# runtime's SYMBOL type (XSharp.__Symbol): an upper-case interned name.
using System;

namespace XSharp
{
    public readonly struct __Symbol : IEquatable<__Symbol>, IComparable<__Symbol>
    {
        private readonly string _name;

        public __Symbol(string name)
        {
            _name = name == null ? null : string.Intern(name.ToUpperInvariant());
        }

        public __Symbol(string name, bool upperCase)
        {
            _name = name == null ? null : string.Intern(upperCase ? name.ToUpperInvariant() : name);
        }

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, uint> Numbers = new System.Collections.Concurrent.ConcurrentDictionary<string, uint>(StringComparer.Ordinal);
        private static int _lastNumber;

        /// <summary>The symbol's number: the same for equal symbols, different for different ones (VO's symbol atom).</summary>
        public static explicit operator uint(__Symbol s)
            => s._name == null ? 0u : Numbers.GetOrAdd(s._name, _ => (uint)System.Threading.Interlocked.Increment(ref _lastNumber));

        public static implicit operator string(__Symbol s) => s._name ?? "";
        public static implicit operator __Symbol(string s) => new __Symbol(s);

        public static bool operator ==(__Symbol a, __Symbol b) => string.Equals(a._name, b._name, StringComparison.Ordinal);
        public static bool operator !=(__Symbol a, __Symbol b) => !(a == b);

        public bool Equals(__Symbol other) => this == other;
        public override bool Equals(object obj) => obj is __Symbol s && this == s;
        public override int GetHashCode() => _name == null ? 0 : _name.GetHashCode();
        public int CompareTo(__Symbol other) => string.CompareOrdinal(_name, other._name);
        public override string ToString() => _name ?? "";
    }
}
