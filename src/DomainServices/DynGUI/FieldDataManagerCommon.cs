/*
 * Declares the contracts a dynamic form uses to read and edit per-field values. IDynamicFieldData
 * is one field addressed by flag, group, group element and field number. IDerivedFieldData adds
 * standard-value and overwrite state. IFieldDataManager loads an item by id, hands out field
 * objects and saves them.
 */
namespace Domain.Services.DynGUI
{
    using Domain.DynGui;

    using Infrastructure.DynGUI;

    public interface IDerivedFieldData : IDynamicFieldData
    {
        object StdValueAsObject { get; }

        bool IsDerived { get; }

        bool Overwritten { get; }

        // The overwritten-data views read the numbers under these names.
        string FlagNumber => FlagNo;

        string GroupNumber => GroupNo;

        string GroupElementNumber => GroupElementNo;

        string FieldNumber => FieldNo;
    }

    public interface IDynamicFieldData
    {
        string FlagNo { get; }

        string GroupNo { get; }

        string GroupElementNo { get; }

        string FieldNo { get; }

        bool ReadOnly { get; }

        string Label { get; }

        MarkType MarkType { get; }

        string ToolTipText { get; }

        string FieldType { get; }

        /// <summary>
        /// The only settable member of the field contract; edits to a field's value go through it.
        /// </summary>
        object ValueAsObject { get; set; }

        object OverwrittenValueAsObject { get; }

        void Revert();
    }

    public interface IFieldDataManager
    {
        bool ReadOnly { get; }

        bool MarkElements { get; }

        int ItemId { get; }

        bool Save();

        bool HasAnyFieldDataChanged();

        MarkType GetMarkTypeIfFlagHasAny(string flagNo);

        bool FlagIsReadOnly(string flagNo);

        void LoadById(int id);

        bool HasItem();

        IDynamicFieldData GetField(FieldCache fieldDefinition);

        IDynamicFieldData CreateField(FieldCache fieldDefinition);

        /// <summary>
        /// Returns object[] rather than a typed array; FieldDataManagerExtensions casts the
        /// elements back to IDynamicFieldData.
        /// </summary>
        object[] GetAsArrayVulcan(string flagNo);

        object[] GetAllDerivedDataVulcan();
    }
}
