// Stand-in for the X# runtime's late binding (IVarGet, IVarPut, Send, IsMethod): members are found by
// name, ignoring case as VO does, through reflection.
using System;
using System.Linq;
using System.Reflection;

namespace XSharp
{
    internal static class LateBinding
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;

        internal static object Unwrap(object o) => o is __Usual u ? u.Value : o;

        /// <summary>An OLE automation object takes the calls its wrapper does not have.</summary>
        private static object Target(object o, string name, bool method)
        {
            if (o is OleAutoObject ole && ole.__ComObject != null)
            {
                bool own = method ? FindMethods(o.GetType(), name).Length > 0 : FindProperty(o.GetType(), name) != null || FindField(o.GetType(), name) != null;
                if (!own) return ole.__ComObject;
            }
            return o;
        }

        private static PropertyInfo FindProperty(Type t, string name)
        {
            for (Type x = t; x != null; x = x.BaseType)
            {
                PropertyInfo p = x.GetProperties(Flags | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(pi => pi.GetIndexParameters().Length == 0 && string.Equals(pi.Name, name, StringComparison.OrdinalIgnoreCase));
                if (p != null)
                    return p;
            }
            return null;
        }

        private static FieldInfo FindField(Type t, string name)
        {
            for (Type x = t; x != null; x = x.BaseType)
            {
                FieldInfo f = x.GetFields(Flags | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(fi => string.Equals(fi.Name, name, StringComparison.OrdinalIgnoreCase));
                if (f != null)
                    return f;
            }
            return null;
        }

        internal static bool HasAccess(object o, string name)
        {
            o = Unwrap(o);
            if (o == null) return false;
            PropertyInfo p = FindProperty(o.GetType(), name);
            return (p != null && p.CanRead) || FindField(o.GetType(), name) != null;
        }

        internal static bool HasAssign(object o, string name)
        {
            o = Unwrap(o);
            if (o == null) return false;
            PropertyInfo p = FindProperty(o.GetType(), name);
            return (p != null && p.CanWrite) || FindField(o.GetType(), name) != null;
        }

        internal static __Usual Get(object o, string name)
        {
            o = Unwrap(o);
            if (o == null)
                throw new NullReferenceException("IVarGet " + name + " on a NIL value");
            o = Target(o, name, false);
            if (o is INamedIndexer named && FindProperty(o.GetType(), name) == null && FindField(o.GetType(), name) == null)
                return named[name];
            PropertyInfo p = FindProperty(o.GetType(), name);
            if (p != null && p.CanRead)
                return new __Usual(p.GetValue(o));
            FieldInfo f = FindField(o.GetType(), name);
            if (f != null)
                return new __Usual(f.GetValue(o));
            MethodInfo noIVar = FindMethods(o.GetType(), "NoIVarGet").FirstOrDefault();
            if (noIVar != null)
                return Invoke(o, noIVar, new __Usual[] { new __Symbol(name) });
            throw new MissingMemberException(o.GetType().Name, name);
        }

        internal static void Put(object o, string name, __Usual value)
        {
            o = Unwrap(o);
            if (o == null)
                throw new NullReferenceException("IVarPut " + name + " on a NIL value");
            o = Target(o, name, false);
            PropertyInfo p = FindProperty(o.GetType(), name);
            if (p != null && p.CanWrite)
            {
                p.SetValue(o, ConvertTo(value, p.PropertyType));
                return;
            }
            FieldInfo f = FindField(o.GetType(), name);
            if (f != null)
            {
                f.SetValue(o, ConvertTo(value, f.FieldType));
                return;
            }
            if (o is INamedIndexer named)
            {
                named[name] = value;
                return;
            }
            MethodInfo noIVar = FindMethods(o.GetType(), "NoIVarPut").FirstOrDefault();
            if (noIVar != null)
            {
                Invoke(o, noIVar, new __Usual[] { new __Symbol(name), value });
                return;
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        internal static MethodInfo[] FindMethods(Type t, string name)
            => t.GetMethods(Flags).Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && !m.IsSpecialName).ToArray();

        internal static bool IsMethod(object o, string name)
        {
            o = Unwrap(o);
            return o != null && FindMethods(Target(o, name, true).GetType(), name).Length > 0;
        }

        internal static __Usual Send(object o, string name, __Usual[] args)
        {
            o = Unwrap(o);
            if (o == null)
                throw new NullReferenceException("Send " + name + " to a NIL value");
            o = Target(o, name, true);
            args = args ?? Array.Empty<__Usual>();
            MethodInfo[] methods = FindMethods(o.GetType(), name);
            if (methods.Length == 0)
            {
                MethodInfo noMethod = FindMethods(o.GetType(), "NoMethod").FirstOrDefault();
                if (noMethod != null)
                    return Invoke(o, noMethod, args);
                throw new MissingMethodException(o.GetType().Name, name);
            }
            // The object's own class's method, as X# finds it: an inherited method of the name (the stand-in
            // window's empty Notify) does not take the call from one the class declares.
            Type own = methods.Select(m => m.DeclaringType).Aggregate((a, b) => a.IsAssignableFrom(b) ? b : a);
            methods = methods.Where(m => m.DeclaringType == own).ToArray();
            MethodInfo best = methods.FirstOrDefault(IsClipper)
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == args.Length)
                ?? methods.OrderBy(m => Math.Abs(m.GetParameters().Length - args.Length)).First();
            return Invoke(o, best, args);
        }

        private static bool IsClipper(MethodInfo m)
        {
            ParameterInfo[] ps = m.GetParameters();
            return ps.Length == 1 && ps[0].ParameterType == typeof(__Usual[]);
        }

        internal static __Usual Invoke(object o, MethodInfo m, __Usual[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] values;
            if (IsClipper(m))
            {
                values = new object[] { args };
            }
            else if (ps.Length == 1 && ps[0].IsDefined(typeof(ParamArrayAttribute), false))
            {
                // A params T[] method (Notify(params object[])) takes the arguments unwrapped, each as a T.
                Type e = ps[0].ParameterType.GetElementType();
                Array array = Array.CreateInstance(e, args.Length);
                for (int i = 0; i < args.Length; i++)
                    array.SetValue(ConvertTo(args[i], e), i);
                values = new object[] { array };
            }
            else
            {
                values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    if (i < args.Length)
                        values[i] = ConvertTo(args[i], ps[i].ParameterType);
                    else if (ps[i].HasDefaultValue)
                        values[i] = ps[i].DefaultValue;
                    else
                        values[i] = ConvertTo(__Usual._NIL, ps[i].ParameterType);
                }
            }
            object result;
            try
            {
                result = m.Invoke(o, values);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            return m.ReturnType == typeof(void) ? __Usual._NIL : new __Usual(result);
        }

        /// <summary>Converts a usual to a CLR type as the X# runtime does when it calls a typed member.</summary>
        internal static object ConvertTo(__Usual u, Type t)
        {
            if (t == typeof(__Usual)) return u;
            if (t.IsByRef) t = t.GetElementType();
            object v = u.Value;
            if (t == typeof(object)) return v;
            if (v == null)
            {
                if (t == typeof(__Date)) return __Date.NullDate();
                if (t == typeof(__Symbol)) return default(__Symbol);
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return Enum.ToObject(t, u.ToLong());
            if (t == typeof(int)) return (int)u;
            if (t == typeof(uint)) return (uint)u;
            if (t == typeof(long)) return (long)u;
            if (t == typeof(ulong)) return (ulong)u;
            if (t == typeof(short)) return (short)u;
            if (t == typeof(ushort)) return (ushort)u;
            if (t == typeof(byte)) return (byte)u;
            if (t == typeof(double)) return (double)u;
            if (t == typeof(float)) return (float)u;
            if (t == typeof(decimal)) return (decimal)u;
            if (t == typeof(bool)) return (bool)u;
            if (t == typeof(string)) return (string)u;
            if (t == typeof(DateTime)) return (DateTime)u;
            if (t == typeof(__Float)) return (__Float)u;
            if (t == typeof(__Date)) return (__Date)u;
            if (t == typeof(__Symbol)) return (__Symbol)u;
            if (t == typeof(__Psz)) return (__Psz)u;
            if (t == typeof(IntPtr)) return (IntPtr)u;
            if (Nullable.GetUnderlyingType(t) is Type inner) return ConvertTo(u, inner);
            return v;
        }
    }
}
