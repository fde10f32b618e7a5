/*
 * Supplies FieldKey, the value-equal four-part key used by the managers' dictionaries. It also
 * adds extension methods that turn IFieldDataManager's object[] results back into typed arrays.
 */
namespace Domain.Services.DynGUI
{
    using global::System.Linq;

    /// <summary>
    /// Inherits Tuple's structural Equals and GetHashCode, so two keys built from different
    /// IFieldKey objects with the same four strings find the same dictionary entry.
    /// </summary>
    public sealed class FieldKey : global::System.Tuple<string, string, string, string>, Domain.DynGui.IFieldKey
    {
        public FieldKey(Domain.DynGui.IFieldKey key)
            : base(key.FlagNo, key.GroupNo, key.GroupElementNo, key.FieldNo)
        {
        }

        public string FlagNo => this.Item1;

        public string GroupNo => this.Item2;

        public string GroupElementNo => this.Item3;

        public string FieldNo => this.Item4;
    }

    public static class FieldDataManagerExtensions
    {
        public static IDynamicFieldData[] GetAsArray(this IFieldDataManager me, string no)
        {
            // Cast throws InvalidCastException, during ToArray, if any element is not an
            // IDynamicFieldData.
            return me.GetAsArrayVulcan(no).Cast<IDynamicFieldData>().ToArray();
        }

        public static IDerivedFieldData[] GetAllDerivedData(this IFieldDataManager me)
        {
            return me.GetAllDerivedDataVulcan().Cast<IDerivedFieldData>().ToArray();
        }
    }
}
