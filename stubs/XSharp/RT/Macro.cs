// Stand-in for the X# runtime's macro compiler (MCompile): compiles a VO codeblock given as text,
// "{|x, y| x:Number < y:Number}", into a Codeblock. Understands parameters, literals (numbers,
// strings, .T./.F., NIL), member access (obj:Name) and method calls (obj:Name(args)), the arithmetic,
// comparison and logical operators (.AND., .OR., .NOT.) and parentheses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace XSharp.RT
{
    public static partial class Functions
    {
        /// <summary>Compiles the codeblock (or expression) text into a codeblock.</summary>
        public static Codeblock MCompile(string source) => new MacroCodeblock(source);
    }

    internal sealed class MacroCodeblock : Codeblock
    {
        private readonly string _source;
        private readonly Func<__Usual[], __Usual> _body;

        public MacroCodeblock(string source) : this(source, new MacroParser(source))
        {
        }

        private MacroCodeblock(string source, MacroParser parser) : base(parser.Parameters.Count)
        {
            _source = source;
            _body = parser.Body;
        }

        public override __Usual Eval(params __Usual[] args) => _body(args ?? Array.Empty<__Usual>());

        public override string ToString() => _source;
    }

    internal sealed class MacroParser
    {
        private readonly List<string> _tokens = new List<string>();
        private int _pos;

        public List<string> Parameters { get; } = new List<string>();
        public Func<__Usual[], __Usual> Body { get; }

        public MacroParser(string source)
        {
            Tokenize(source ?? "");
            if (Peek() == "{")
            {
                Expect("{");
                Expect("|");
                while (Peek() != "|")
                {
                    Parameters.Add(Next().ToUpperInvariant());
                    if (Peek() == ",") Next();
                }
                Expect("|");
                Body = Expression();
                Expect("}");
            }
            else
            {
                Body = Expression();
            }
            if (_pos != _tokens.Count)
                throw new FormatException("Macro: unexpected '" + Peek() + "' in " + source);
        }

        private void Tokenize(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (char.IsDigit(c))
                {
                    int st = i;
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1]))) i++;
                    _tokens.Add(s.Substring(st, i - st));
                    continue;
                }
                if (char.IsLetter(c) || c == '_')
                {
                    int st = i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                    _tokens.Add(s.Substring(st, i - st));
                    continue;
                }
                if (c == '"' || c == '\'')
                {
                    int end = s.IndexOf(c, i + 1);
                    if (end < 0) throw new FormatException("Macro: unterminated string in " + s);
                    _tokens.Add(s.Substring(i, end - i + 1));
                    i = end + 1;
                    continue;
                }
                if (c == '.')
                {
                    int end = s.IndexOf('.', i + 1);
                    if (end > i)
                    {
                        string word = s.Substring(i, end - i + 1).ToUpperInvariant();
                        if (word == ".T." || word == ".F." || word == ".AND." || word == ".OR." || word == ".NOT.")
                        {
                            _tokens.Add(word);
                            i = end + 1;
                            continue;
                        }
                    }
                }
                string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                if (two == "<=" || two == ">=" || two == "==" || two == "!=" || two == "<>")
                {
                    _tokens.Add(two);
                    i += 2;
                    continue;
                }
                _tokens.Add(c.ToString());
                i++;
            }
        }

        private string Peek() => _pos < _tokens.Count ? _tokens[_pos] : null;
        private string Next() => _tokens[_pos++];

        private void Expect(string t)
        {
            if (Peek() != t) throw new FormatException("Macro: '" + t + "' expected, found '" + Peek() + "'");
            _pos++;
        }

        private Func<__Usual[], __Usual> Expression()
        {
            var left = And();
            while (Peek() == ".OR.")
            {
                Next();
                var l = left; var r = And();
                left = a => (bool)l(a) || (bool)r(a);
            }
            return left;
        }

        private Func<__Usual[], __Usual> And()
        {
            var left = Comparison();
            while (Peek() == ".AND.")
            {
                Next();
                var l = left; var r = Comparison();
                left = a => (bool)l(a) && (bool)r(a);
            }
            return left;
        }

        private Func<__Usual[], __Usual> Comparison()
        {
            var left = Additive();
            string op = Peek();
            if (op == "<" || op == ">" || op == "<=" || op == ">=" || op == "=" || op == "==" || op == "!=" || op == "<>" || op == "#")
            {
                Next();
                var l = left; var r = Additive();
                switch (op)
                {
                    case "<": return a => l(a) < r(a);
                    case ">": return a => l(a) > r(a);
                    case "<=": return a => l(a) <= r(a);
                    case ">=": return a => l(a) >= r(a);
                    case "=": return a => __Usual.__InexactEquals(l(a), r(a));
                    case "==": return a => l(a) == r(a);
                    default: return a => __Usual.__InexactNotEquals(l(a), r(a));
                }
            }
            return left;
        }

        private Func<__Usual[], __Usual> Additive()
        {
            var left = Multiplicative();
            while (Peek() == "+" || Peek() == "-")
            {
                string op = Next();
                var l = left; var r = Multiplicative();
                left = op == "+" ? (Func<__Usual[], __Usual>)(a => l(a) + r(a)) : a => l(a) - r(a);
            }
            return left;
        }

        private Func<__Usual[], __Usual> Multiplicative()
        {
            var left = Unary();
            while (Peek() == "*" || Peek() == "/" || Peek() == "%")
            {
                string op = Next();
                var l = left; var r = Unary();
                left = op == "*" ? (Func<__Usual[], __Usual>)(a => l(a) * r(a)) : op == "/" ? (a => l(a) / r(a)) : a => l(a) % r(a);
            }
            return left;
        }

        private Func<__Usual[], __Usual> Unary()
        {
            if (Peek() == "!" || Peek() == ".NOT.")
            {
                Next();
                var e = Unary();
                return a => !(bool)e(a);
            }
            if (Peek() == "-")
            {
                Next();
                var e = Unary();
                return a => -e(a);
            }
            return Postfix();
        }

        private Func<__Usual[], __Usual> Postfix()
        {
            var target = Primary();
            while (Peek() == ":")
            {
                Next();
                string name = Next();
                var t = target;
                if (Peek() == "(")
                {
                    var args = Arguments();
                    target = a => Functions.Send(t(a), name, args.Select(f => f(a)).ToArray());
                }
                else
                {
                    target = a => Functions.IVarGet(t(a), name);
                }
            }
            return target;
        }

        private List<Func<__Usual[], __Usual>> Arguments()
        {
            var args = new List<Func<__Usual[], __Usual>>();
            Expect("(");
            while (Peek() != ")")
            {
                args.Add(Expression());
                if (Peek() == ",") Next();
            }
            Expect(")");
            return args;
        }

        private Func<__Usual[], __Usual> Primary()
        {
            string t = Next();
            if (t == "(")
            {
                var e = Expression();
                Expect(")");
                return e;
            }
            if (char.IsDigit(t[0]))
            {
                __Usual n = t.Contains(".") ? (__Usual)double.Parse(t, CultureInfo.InvariantCulture) : (__Usual)long.Parse(t, CultureInfo.InvariantCulture);
                return a => n;
            }
            if (t[0] == '"' || t[0] == '\'')
            {
                string s = t.Substring(1, t.Length - 2);
                return a => s;
            }
            if (t == ".T.") return a => true;
            if (t == ".F.") return a => false;
            if (string.Equals(t, "NIL", StringComparison.OrdinalIgnoreCase)) return a => __Usual._NIL;
            int index = Parameters.IndexOf(t.ToUpperInvariant());
            if (index < 0)
                throw new FormatException("Macro: unknown name '" + t + "'");
            return a => index < a.Length ? a[index] : __Usual._NIL;
        }
    }
}
