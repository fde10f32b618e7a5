// Stand-in for the X# runtime's namespaces that the legacy files import without using a type from
// them (XSharp.RDD, XSharp.RDD.Enums, XSharp.RDD.Support: the DBF drivers, which the code does not use).
namespace XSharp.RDD
{
    /// <summary>The workarea layer of the X# runtime; the legacy code imports it but opens no DBF.</summary>
    public static class Workareas
    {
    }
}

namespace XSharp.RDD.Enums
{
    /// <summary>Open mode of a DBF workarea.</summary>
    public enum DbOpenMode
    {
        Shared,
        Exclusive,
    }
}

namespace XSharp.RDD.Support
{
    /// <summary>Field description of a DBF workarea.</summary>
    public class RddFieldInfo
    {
        public string Name { get; set; }
    }
}
