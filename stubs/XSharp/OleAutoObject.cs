// Stand-in for the X# runtime's OleAutoObject (XSharp.VO): an OLE automation object created by
// ProgID, whose methods are called late-bound. The ProgID resolves to a class marked with that
// [ProgId] in a loaded assembly or in the assembly named by the ProgID's first part (the stand-in
// COM servers under stubs/), else, on Windows, to the registered COM class.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace XSharp
{
    public class OleAutoObject
    {
        /// <summary>Whether the object was created (VO's fInit).</summary>
        public bool fInit;

        /// <summary>The automation object the calls go to; null when it could not be created.</summary>
        public object __ComObject { get; }

        public static implicit operator __Usual(OleAutoObject o) => new __Usual(o);

        public OleAutoObject(string progId)
        {
            Type t = FindType(progId);
            if (t != null)
            {
                try
                {
                    __ComObject = Activator.CreateInstance(t);
                }
                catch (Exception)
                {
                    __ComObject = null;
                }
            }
            fInit = __ComObject != null;
        }

        private static bool Matches(Type t, string progId)
            => t.GetCustomAttribute<ProgIdAttribute>() is ProgIdAttribute a && string.Equals(a.Value, progId, StringComparison.OrdinalIgnoreCase);

        private static Type FindType(string progId)
        {
            if (string.IsNullOrEmpty(progId)) return null;
            Type found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes).FirstOrDefault(t => Matches(t, progId));
            if (found != null) return found;
            int dot = progId.IndexOf('.');
            if (dot > 0)
            {
                try
                {
                    found = SafeTypes(Assembly.Load(progId.Substring(0, dot))).FirstOrDefault(t => Matches(t, progId));
                }
                catch (Exception)
                {
                    found = null;
                }
                if (found != null) return found;
            }
            return OperatingSystem.IsWindows() ? Type.GetTypeFromProgID(progId) : null;
        }

        private static Type[] SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
