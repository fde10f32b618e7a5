// Stand-in for the X# runtime's CODEBLOCK: a callable block with its parameter count.
using System;

namespace XSharp
{
    public abstract class Codeblock
    {
        private readonly int _pcount;

        protected Codeblock(int pCount)
        {
            _pcount = pCount;
        }

        public virtual int PCount() => _pcount;
        public abstract __Usual Eval(params __Usual[] args);
    }

    /// <summary>A codeblock compiled from a lambda of one parameter, with its VO source text.</summary>
    public class Codeblock<T, TResult> : Codeblock
    {
        private readonly Func<T, TResult> _body;
        private readonly string _source;

        public Codeblock(Func<T, TResult> body, string source) : base(1)
        {
            _body = body;
            _source = source;
        }

        public override __Usual Eval(params __Usual[] args)
        {
            object arg = args != null && args.Length > 0 ? (object)args[0] : __Usual._NIL;
            T typed = typeof(T) == typeof(__Usual) ? (T)arg : (T)__Usual.ToObject((__Usual)arg);
            return new __Usual(_body(typed));
        }

        public override string ToString() => _source;
    }

    /// <summary>A codeblock over a delegate taking usuals.</summary>
    public sealed class DelegateCodeblock : Codeblock
    {
        private readonly Delegate _body;

        public DelegateCodeblock(Delegate body) : base(body.Method.GetParameters().Length)
        {
            _body = body;
        }

        public override __Usual Eval(params __Usual[] args)
        {
            var parameters = _body.Method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < values.Length; i++)
            {
                __Usual a = args != null && i < args.Length ? args[i] : __Usual._NIL;
                values[i] = parameters[i].ParameterType == typeof(__Usual) ? a : __Usual.ToObject(a);
            }
            return new __Usual(_body.DynamicInvoke(values));
        }
    }
}
