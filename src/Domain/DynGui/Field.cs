namespace Domain.DynGui
{
    /// <summary>One field of a group element in a DynGuiModel.</summary>
    public class Field
    {
        public Field(GroupElement groupElement, FieldCache fieldCache)
        {
            GroupElement = groupElement;
            FieldCache = fieldCache;
        }

        public GroupElement GroupElement { get; }

        public FieldCache FieldCache { get; }

        public string FlagNumber => GroupElement.Group.Flag.FlagNumber;

        public string GroupNumber => GroupElement.Group.GroupNumber;

        public string GroupElementNumber => GroupElement.GroupElementNumber;

        public string FieldNumber => FieldCache.FieldNo;

        /// <summary>Group, element and field label joined by " - ", empty parts left out.</summary>
        public string FieldGroupNameWithoutDataTypeInfo()
        {
            return FieldCache.FieldGroupNameWithoutDataTypeInfo;
        }
    }
}
