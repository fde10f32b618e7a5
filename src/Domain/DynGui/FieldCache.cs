using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Infrastructure;
using Infrastructure.Classes;
using Infrastructure.Classes.Properties;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using Infrastructure.Property.Model;
using Infrastructure.Units;
using Languages;

namespace Domain.DynGui
{
    /// <summary>Contains information for a DynGui Field</summary>
    [DebuggerDisplay("DynDataCache: Label = {Label}, Key = {FieldNo}|{GroupElementNo}|{GroupNo}|{FlagNo}")]
    public sealed class FieldCache : DynDataCache, IButtonFieldDefinition, IComboBoxFieldDefinition, IFieldKey, IEquatable<FieldCache>
    {
        /// <summary>
        /// The owning group element. Flag and group numbers are read through it on every call, so
        /// it must be set before any key, name or Id property is read.
        /// </summary>
        private GroupElementCache groupElement;

        /// <summary>
        /// Starts as an empty array, so the enable/disable properties see no entries on a field
        /// built with the single-argument constructor.
        /// </summary>
        private string[] enabledDisabledBy = Array.Empty<string>();
        private IList<object> dataEnum;
        private int dataUnitType;
        private bool defaultLogic;
        private int defaultNumber;
        private string defaultText;
        private string description;
        private string fieldNo;
        private string guid;
        private bool guiLogic;
        private int guiNumber;
        private string guiText;
        private int height;
        private bool isGui;
        private int labelShow;
        private object[] oldDataEnum;
        private int oldGuiNumber;
        private bool hasOldGuiNumber;
        private FieldDataType oldType;
        private int ownerAlignment;
        private bool readOnly;
        private FieldDataType type;
        private int width;

        /// <summary>
        /// Creates a new instance of <see cref="FieldCache" />
        /// </summary>
        /// <param name="groupElement">The <see cref="GroupElementCache" /></param>
        public FieldCache(GroupElementCache groupElement)
        : base(null, null, 0)
        {
            this.groupElement = groupElement;
        }

        /// <summary>
        /// Creates a new instance of <see cref="FieldCache" />
        /// </summary>
        /// <param name="groupElement">The <see cref="GroupElementCache" /> </param>
        /// <param name="fieldNo">The field no</param>
        /// <param name="description">The field description</param>
        /// <param name="type">The <see cref="FieldDataType" /></param>
        /// <param name="defaultNumber">The default number</param>
        /// <param name="defaultLogic">The default logic</param>
        /// <param name="defaultText">The default text</param>
        /// <param name="dataEnum">The data enum</param>
        /// <param name="enabledDisabledBy">Enable/disabled by flags</param>
        /// <param name="guiNumber">The Gui number</param>
        /// <param name="guiLogic">The Gui logic</param>
        /// <param name="guiText">The Gui Text</param>
        /// <param name="isGui">The Gui Flag</param>
        /// <param name="readOnly">The read only Flag</param>
        /// <param name="label">The label</param>
        /// <param name="position">The position</param>
        /// <param name="labelShow">The label show</param>
        /// <param name="template">The template</param>
        /// <param name="width">The width</param>
        /// <param name="height">The height</param>
        /// <param name="ownerAlignment">The left/right/center alignment for fields in table/kst-table</param>
        /// <param name="guid">The GUID</param>
        /// <param name="dataUnitType">The <see cref="UnitTypes" /></param>
        public FieldCache(GroupElementCache groupElement, string fieldNo, string description, FieldDataType type, int defaultNumber, bool defaultLogic, string defaultText, object[] dataEnum, string[] enabledDisabledBy, int guiNumber, bool guiLogic, string guiText, bool isGui, bool readOnly, string label, int position, int labelShow, string template, int width, int height, int ownerAlignment, string guid, int dataUnitType)
        : base(label, template, position)
        {
            this.groupElement = groupElement;

            this.fieldNo = fieldNo;
            this.description = description;
            this.type = type;
            this.defaultNumber = defaultNumber;
            this.defaultLogic = defaultLogic;
            this.defaultText = defaultText;
            this.dataEnum = dataEnum;
            this.enabledDisabledBy = enabledDisabledBy;
            this.guiNumber = guiNumber;
            this.guiLogic = guiLogic;
            this.guiText = guiText;
            this.isGui = isGui;
            this.readOnly = readOnly;
            this.labelShow = labelShow;
            this.width = width;
            this.height = height;
            this.ownerAlignment = ownerAlignment;
            this.guid = guid;
            this.dataUnitType = dataUnitType;
        }

        /// <summary>
        /// Not read or written anywhere in this class. It is kept for callers that link a copied
        /// field back to another field.
        /// </summary>
        public FieldCache CopiedCalculateFieldRef
        {
            get;
            set;
        }

        /// <summary>Gets or sets the data enum </summary>
        public object[] DataEnum
        {
            // Returns a fresh array on each read, so editing the result never changes the cache.
            // This returns null while dataEnum is null, which is the state a field built with the
            // single-argument constructor starts in.
            get { return dataEnum?.ToArray(); }
            // Compares old and new content item by item and marks the field changed only when they
            // differ. Reassigning the same values therefore raises no notification.
            set
            {
                if (dataEnum == null && value == null)
                {
                    return;
                }
                var hasChanged = false;
                if (dataEnum == null && value != null)
                {
                    hasChanged = true;
                }
                else if (dataEnum != null && value == null)
                {
                    hasChanged = true;
                }
                else if (dataEnum != null && value != null)
                {
                    if (dataEnum.Count != value.Length)
                    {
                        hasChanged = true;
                    }
                    else
                    {
                        for (var i = 0; i < dataEnum.Count; i++)
                        {
                            // An item that is a nested object[] on one side but not on the other
                            // always counts as a change. Nested arrays on both sides fall through
                            // to Equals, which compares them by reference.
                            if (dataEnum[i].GetType() == typeof(object[]) && value[i].GetType() != typeof(object[]))
                            {
                                hasChanged = true;
                                break;
                            }

                            if (dataEnum[i].GetType() != typeof(object[]) && value[i].GetType() == typeof(object[]))
                            {
                                hasChanged = true;
                                break;
                            }

                            // Throws if an existing entry is null, because Equals is called on the
                            // old item.
                            if (!dataEnum[i].Equals(value[i]))
                            {
                                hasChanged = true;
                                break;
                            }
                        }
                    }
                }

                if (hasChanged)
                {
                    dataEnum = value;
                    HasChanged = true;
                    Notify(() => DataEnum);
                }
            }
        }

        /// <summary>Gets Data enum collection</summary>
        public IList<object> DataEnumCollection
        {
            get
            {
                // Only Integer fields with GuiNumber 1 to 4 get an extra empty entry in front. For
                // example, with entries {"A","B"} the result is {"", "A", "B"}, which leaves room
                // for an empty choice in radio or combo lists.
                if (Type != FieldDataType.Integer)
                {
                    return DataEnum;
                }

                switch (GuiNumber)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        {
                            var newEnum = new List<object>() { string.Empty };
                            newEnum.AddRange(DataEnum ?? Array.Empty<object>());
                            return newEnum;
                        }
                    default:
                        return DataEnum;
                }
            }
        }

        /// <summary>Gets or sets the data Unit type Id </summary>
        public int DataUnitType
        {
            get { return dataUnitType; }
            set
            {
                if (dataUnitType == value)
                {
                    return;
                }

                dataUnitType = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the UnitType </summary>
        public UnitTypes UnitType
        {
            get
            {
                // Values that are zero, negative or not defined in UnitTypes all map to
                // UnitTypes.None, so a value read from the database never casts to an undefined
                // enum member.
                if (dataUnitType > 0 && Enum.IsDefined(typeof(UnitTypes), dataUnitType))
                {
                    return (UnitTypes)dataUnitType;
                }

                return UnitTypes.None;
            }
        }
        
        /// <summary>Gets or sets the default logic </summary>
        public bool DefaultLogic
        {
            get
            {
                return defaultLogic;
            }

            set
            {
                if (defaultLogic == value)
                {
                    return;
                }

                defaultLogic = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the default number </summary>
        public int DefaultNumber
        {
            get
            {
                return defaultNumber;
            }

            set
            {
                if (defaultNumber == value)
                {
                    return;
                }

                defaultNumber = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the default Text </summary>
        public string DefaultText
        {
            get
            {
                return defaultText;
            }

            set
            {
                if (defaultText == value)
                {
                    return;
                }

                defaultText = value;
                HasChanged = true;
            }
        }

        public bool HeightIsPercentage
        {
            // The height is read as a percentage only for Crypt and Memo fields shown with
            // GuiNumber 1. All other combinations keep Height as an absolute value.
            get { return GuiNumber == 1 && (Type == FieldDataType.Crypt || Type == FieldDataType.Memo); }
        }

        /// <summary>Gets or sets the description </summary>
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                if (description == value)
                {
                    return;
                }

                description = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the enable/disable string for the dll (16 char string)</summary>
        public string EnabledDisabledById
        {
            get
            {
                // When the array is non-empty, the result is all entries joined without
                // separators, followed by the flag number. Null or empty gives an empty string.
                if (!enabledDisabledBy.IsNullOrEmpty())
                {
                    return string.Join(string.Empty, enabledDisabledBy) + FlagNo;
                }

                return string.Empty;
            }
        }

        /// <summary>Gets or sets the number formatting string </summary>
        public string StringFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether Value is represented as a lazy bound property
        /// </summary>
        public bool ValueIsLazyBound
        {
            get { return true; }
        }

        /// <summary>Gets the enabled/disabled by</summary>
        public string EnabledDisabledByNo
        {
            get
            {
                // Uses only entries 0 to 2, in reverse order after the flag number, and throws if
                // fewer than three entries exist. For example, flag "5" with entries {"a","b","c"}
                // gives "5cba".
                return groupElement.Group.Flag.FlagNo + enabledDisabledBy[2] + enabledDisabledBy[1] + enabledDisabledBy[0];
            }
        }

        /// <summary>Gets or sets the enabled/disabled string (8 elements) </summary>
        public string[] EnabledDisabledBy
        {
            get
            {
                return enabledDisabledBy;
            }

            set
            {
                if (enabledDisabledBy == null && value == null)
                {
                    return;
                }

                var hasChanged = false;
                if (enabledDisabledBy == null && value != null)
                {
                    hasChanged = true;
                }
                else if (enabledDisabledBy != null && value == null)
                {
                    hasChanged = true;
                }
                else if (enabledDisabledBy != null && value != null)
                {
                    if (enabledDisabledBy.Length != value.Length)
                    {
                        hasChanged = true;
                    }
                    else
                    {
                        // Entries are compared with string ==, which is ordinal and by value.
                        for (var i = 0; i < enabledDisabledBy.Length; i++)
                        {
                            if (enabledDisabledBy[i] != value[i])
                            {
                                hasChanged = true;
                                break;
                            }
                        }
                    }
                }

                if (hasChanged)
                {
                    enabledDisabledBy = value;
                    HasChanged = true;
                }
            }
        }

        /// <summary>The name of the Field</summary>
        public string FieldFlagName
        {
            get
            {
                return FieldFlagNameWithoutDataTypeInfo;
            }
        }

        /// <summary>Gets the Field Flag name with the field date type information</summary>
        public string FieldFlagNameWithDataTypeInfo
        {
            // Empty or whitespace-only parts are dropped, so no stray " - " separators appear. For
            // example, flag "F", an empty group label, element "E" and label "L" give "F - E - L".
            get { return string.Join(" - ", new[] { groupElement.Group.Flag.Name, groupElement.Group.Label, groupElement.Label, LabelWithPostfix }.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray()); }
        }

        /// <summary>Gets the Field Flag name without the data type information</summary>
        public string FieldFlagNameWithoutDataTypeInfo
        {
            get { return string.Join(" - ", new[] { groupElement.Group.Flag.Name, groupElement.Group.Label, groupElement.Label, Label }.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray()); }
        }

        /// <summary>The name of the FieldGroup without the field date type information</summary>
        public string FieldGroupName
        {
            get
            {
                return FieldGroupNameWithoutDataTypeInfo;
            }
        }

        /// <summary>Gets the Field group name with the field date type information</summary>
        public string FieldGroupNameWithDataTypeInfo
        {
            get { return string.Join(" - ", new[] { groupElement.Group.Label, groupElement.Label, LabelWithPostfix }.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray()); }
        }

        /// <summary>Gets the Field group name without the data type information</summary>
        public string FieldGroupNameWithoutDataTypeInfo
        {
            get { return string.Join(" - ", new[] { groupElement.Group.Label, groupElement.Label, Label }.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray());
            }
        }

        /// <summary>Gets the Group and element label</summary>
        public string GroupAndElementLabel
        {
            // Holds only the group and element labels. The flag name and the field label are not
            // part of it.
            get { return string.Join(" - ", new[] { groupElement.Group.Label, groupElement.Label }.Where(s => !string.IsNullOrWhiteSpace(s))); }
        }

        /// <summary>Gets or sets the field no </summary>
        public string FieldNo
        {
            get
            {
                return fieldNo;
            }

            set
            {
                if (fieldNo == value)
                {
                    return;
                }

                fieldNo = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the flag no</summary>
        public string FlagNo
        {
            get { return GroupElement.Group.Flag.FlagNo; }
        }

        ///<summary>Gets the group element</summary>
        public GroupElementCache GroupElement
        {
            get { return groupElement; }
        }

        /// <summary>Gets the grouo element no</summary>
        public string GroupElementNo
        {
            get { return GroupElement.GroupElementNo; }
        }

        /// <summary>Gets the group no</summary>
        public string GroupNo
        {
            get { return GroupElement.Group.GroupNo; }
        }

        /// <summary>Gets or sets the Guid </summary>
        public string Guid
        {
            get
            {
                return guid;
            }

            set
            {
                if (guid == value)
                {
                    return;
                }

                guid = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the gui logic </summary>
        public bool GuiLogic
        {
            get
            {
                return guiLogic;
            }

            set
            {
                if (guiLogic == value)
                {
                    return;
                }

                guiLogic = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the gui number </summary>
        public int GuiNumber
        {
            get
            {
                return guiNumber;
            }

            set
            {
                if (guiNumber == value)
                {
                    return;
                }

                // Remembers the value loaded from the database, but only on the first change of an
                // existing field. Later changes keep that first value until ResetOldProperties
                // runs, and new fields never record it.
                if (!IsNew && !hasOldGuiNumber)
                {
                    // only set oldGuiNumber the very first time it is changed
                    oldGuiNumber = guiNumber;
                    hasOldGuiNumber = true;
                }

                guiNumber = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the combo box edit type - used for both view and cache</summary>
        public string GuiNumberForComboBox
        {
            get
            {
                // GuiNumber values that are not ComboBoxType members give null. Defined members
                // that have no case below also give null.
                var name = Enum.GetName(typeof(ComboBoxType), GuiNumber);
                if (name == null)
                {
                    return null;
                }

                var type = (ComboBoxType)Enum.Parse(typeof(ComboBoxType), name);

                switch (type)
                {
                    case ComboBoxType.RadioButtonClassic:
                        {
                            return Language.GetLang("LANG_RADIOGROUP_STYLE1");
                        }

                    case ComboBoxType.RadioButtonNoBorder:
                        {
                            return Language.GetLang("LANG_RADIOGROUP_STYLE2");
                        }

                    case ComboBoxType.RadioButtonNoBorderHorizontal:
                        {
                            return Language.GetLang("LANG_RADIOGROUP_STYLE3");
                        }

                    case ComboBoxType.ComboBoxClassic:
                        {
                            return Language.GetLang("LANG_RADIOGROUP_STYLE4_COMBOBOX");
                        }

                    case ComboBoxType.ComboBoxEditable:
                        {
                            return Language.GetLang("LANG_RADIOGROUP_STYLE4_COMBOBOX2");
                        }

                    default:
                        {
                            return null;
                        }
                }
            }

            // Text that matches none of the localized labels leaves GuiNumber unchanged. Null or
            // empty text is ignored as well.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // 1 = RadioButtonClassic
                if (value.CultureEquals(Language.GetLang("LANG_RADIOGROUP_STYLE1")))
                {
                    GuiNumber = 1;
                }

                // 2 = RadioButtonNoBorder
                else if (value.CultureEquals(Language.GetLang("LANG_RADIOGROUP_STYLE2")))
                {
                    GuiNumber = 2;
                }

                // 3 = RadioButtonNoBorderHorizontal
                else if (value.CultureEquals(Language.GetLang("LANG_RADIOGROUP_STYLE3")))
                {
                    GuiNumber = 3;
                }

                // 4 = ComboBoxClassic
                else if (value.CultureEquals(Language.GetLang("LANG_RADIOGROUP_STYLE4_COMBOBOX")))
                {
                    GuiNumber = 4;
                }

                // 6 = ComboBoxEditable
                else if (value.CultureEquals(Language.GetLang("LANG_RADIOGROUP_STYLE4_COMBOBOX2")))
                {
                    // Editable combo boxes map to 6, not 5, which matches the comment above.
                    GuiNumber = 6;
                }
            }
        }

        /// <summary>Gets or sets the gui Text </summary>
        public string GuiText
        {
            get
            {
                return guiText;
            }

            set
            {
                if (guiText == value)
                {
                    return;
                }

                guiText = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the height of the field. For GuiNumber 1 (Text), this represents the percentage height of the field (0 - 100)</summary>
        public int Height
        {
            get
            {
                return height;
            }

            set
            {
                if (height == value)
                {
                    return;
                }

                height = value;
                HasChanged = true;
            }
        }

        /// <summary>
        /// Gets or sets the percentage height. Used during 'Save all as xml'
        /// </summary>
        public double PercentageHeight
        {
            get;
            set;
        }

        /// <summary>Gets the Id </summary>
        public string Id
        {
            get
            {
                // The same parts as No but in reverse order: field, group element, group and then
                // flag number.
                return fieldNo + GroupElementNo + GroupNo + FlagNo;
            }
        }

        /// <summary>Gets or sets the is Gui flag </summary>
        public bool IsGui
        {
            get
            {
                return isGui;
            }

            set
            {
                if (isGui == value)
                {
                    return;
                }

                isGui = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the label (appends data type information if needed)</summary>
        public string LabelWithPostfix
        {
            get
            {
                // The data type text is added only when the label is empty and the element holds
                // more than one field, so that sibling fields can be told apart.
                if (string.IsNullOrEmpty(Label) && GroupElement.FieldCount > 1)
                {
                    return FieldDataTypeHelper.GetFieldDataTypeLabelToAppend(Type);
                }

                return Label;
            }
        }

        /// <summary>Gets or sets the label show </summary>
        public int LabelShow
        {
            get
            {
                return labelShow;
            }

            set
            {
                if (labelShow == value)
                {
                    return;
                }

                labelShow = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the label or Postfix</summary>
        public string LabelOrPostfix
        {
            get
            {
                var hlabel = Label;
                if (string.IsNullOrEmpty(hlabel))
                {
                    string hpostFix;
                    switch (Type)
                    {
                        case FieldDataType.Integer:
                            {
                                hpostFix = Language.GetLang("LANG_FIELDTYPES_R");
                                break;
                            }

                        case FieldDataType.DateTime:
                            {
                                hpostFix = Language.GetLang("LANG_DATETIME");
                                break;
                            }

                        case FieldDataType.Boolean:
                            {
                                hpostFix = Language.GetLang("LANG_YESNO");
                                break;
                            }

                        case FieldDataType.Crypt:
                            {
                                hpostFix = Language.GetLang("LANG_FIELDTYPES_C");
                                break;
                            }

                        case FieldDataType.Float:
                            {
                                hpostFix = Language.GetLang("LANG_FIELDTYPES_N");
                                break;
                            }

                        case FieldDataType.Text:
                            {
                                hpostFix = Language.GetLang("LANG_FIELDTYPES_C");
                                break;
                            }

                        // Types without a case here, such as Memo or Guide, return the empty or
                        // null label unchanged instead of a bracketed postfix.
                        default:
                            {
                                return hlabel;
                            }
                    }

                    return "(" + hpostFix + ")";
                }

                return hlabel;
            }
        }

        /// <summary>Gets the no="Dataflagno.Flagno.groupno.groupelementno.fieldno" </summary>
        public override string No
        {
            get
            {
                // The parts are joined with no separator, so different splits can give the same
                // string. For example, flag "1" with group "23" and flag "12" with group "3" both
                // start with "123".
                return $"{groupElement.Group.Flag.FlagNo}{groupElement.Group.GroupNo}{groupElement.GroupElementNo}{fieldNo}";
            }
        }

        /// <summary>Gets or sets the original data enum (when saving to DB - this is used for fids who have changed type from the
        /// database - so that the enum can be written back to the fid association table)</summary>
        public object[] OldDataEnum
        {
            get
            {
                return oldDataEnum;
            }

            set
            {
                oldDataEnum = value;
            }
        }

        /// <summary>Gets the original gui_num (if it has been changed)</summary>
        public int OldGuiNumber
        {
            get { return oldGuiNumber; }
        }

        /// <summary>Gets or sets the original data type (when saving to DB - this is used for to what data type the enum (if any)
        /// must been written. </summary>
        public FieldDataType OldType
        {
            get
            {
                return oldType;
            }

            set
            {
                oldType = value;
            }
        }

        /// <summary>Gets or sets the owner alignment</summary>
        public int OwnerAlignment
        {
            get
            {
                return ownerAlignment;
            }

            set
            {
                if (ownerAlignment == value)
                {
                    return;
                }

                ownerAlignment = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the parent</summary>
        public override DynDataCache Parent
        {
            get { return groupElement; }
        }

        /// <summary>Gets or sets the read only flag </summary>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }

            set
            {
                if (readOnly == value)
                {
                    return;
                }

                readOnly = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the <see cref="FieldDataType" /> </summary>
        public FieldDataType Type
        {
            get
            {
                return type;
            }

            set
            {
                if (type == value)
                {
                    return;
                }

                // Records the type loaded from the database the first time an existing field's
                // type changes, so that saving can write its enum to the table of the old type.
                if (!IsNew && oldType == FieldDataType.Unknown)
                {
                    // only set oldType the very first time it is changed
                    oldType = type;
                }

                type = value;
                HasChanged = true;
                // IsGui is recalculated from the type on every change of type. A value set earlier
                // through IsGui is overwritten, and in that case HasChanged is still not raised
                // for IsGui.
                isGui = type == FieldDataType.Guide;
            }
        }

        /// <summary>Gets or sets the width </summary>
        public int Width
        {
            get
            {
                return width;
            }

            set
            {
                if (width == value)
                {
                    return;
                }

                width = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the button command. This is used by a <see cref="IButtonFieldDefinition" /></summary>
        public global::System.Windows.Input.ICommand Command { get; set; }

        /// <summary>Gets or sets the display member path (the JSON representation from where a value is read). This is used by a <see cref="IComboBoxFieldDefinition" /></summary>
        public string DisplayMemberPath { get; set; }

        /// <summary>Gets the button type (e.g. download, image, value open etc....). This is used by a <see cref="IButtonFieldDefinition" />.
        /// This value reflects <see cref="GuiNumber" /></summary>
        public ButtonType ButtonType
        {
            // A plain cast with no range check, so any GuiNumber becomes a ButtonType even when no
            // member has that value.
            get { return (ButtonType)GuiNumber; }
        }

        /// <summary>Gets the button label (if any). This is used by a <see cref="IButtonFieldDefinition" />.
        /// This value reflects <see cref="GuiText" /></summary>
        public string ButtonLabel { get; set; }

        /// <summary>Gets the <see cref="ValueUpdateBehavior" /> being used for <see cref="IComboBoxFieldDefinition" /></summary>
        public ValueUpdateBehavior ValueUpdateBehavior { get; }

        public static bool operator ==(FieldCache left, FieldCache right)
        {
            // Null-safe: two nulls are equal, and a null and an instance are not.
            if (left is null)
            {
                return right is null;
            }

            return left.Equals(right);
        }

        public static bool operator !=(FieldCache left, FieldCache right)
        {
            return !(left == right);
        }
        
        public override void AppendChild(DynDataCache child)
        {
            // this class has no children
        }

        /// <summary>Copies a <see cref="DynDataCache" /> </summary>
        /// <param name="copyIndex">Index of the copy</param>
        /// <param name="manager"><see cref="EnableDisableManager">The EnabledDisabledChecker</see>, this can be null</param>
        /// <returns>The copied cache</returns>
        public override DynDataCache CopyCache(int copyIndex, EnableDisableManager manager)
        {
            // The copy is created inside this field's own group element, so it becomes a sibling
            // of the original.
            var field = groupElement.CreateField();
            field.CopyFrom(this, manager);
            
            return field;
        }

        /// <summary>Copies data from another <see cref="DynDataCache" /> </summary>
        /// <param name="copyFrom">The <see cref="DynDataCache" /> to copy from...</param>
        /// <param name="manager"><see cref="EnableDisableManager">The EnableDisableManager</see>, can be null</param>
        public override void CopyFrom(DynDataCache copyFrom, EnableDisableManager manager)
        {
            // the copyFrom parameter must be a FieldCache
            if (!(copyFrom is FieldCache))
            {
                throw new ArgumentException("FieldCache.CopyFrom() CopyFrom has invalid type: '" + copyFrom.GetType().Name + "'", nameof(copyFrom));
            }

            var field = (FieldCache)copyFrom;
            
            FieldNo = field.FieldNo;
            Description = field.Description;
            // Type is set before GuiNumber and before IsGui. The Type setter overwrites isGui, and
            // the IsGui assignment further down then restores the copied value.
            Type = field.Type;
            DefaultLogic = field.DefaultLogic;
            DefaultNumber = field.DefaultNumber;
            DefaultText = field.DefaultText;
            // A null dataEnum on the source field is copied as null.
            DataEnum = field.DataEnum;
            // Shares the source's array instance instead of cloning it.
            EnabledDisabledBy = field.EnabledDisabledBy;
            GuiLogic = field.GuiLogic;
            GuiNumber = field.GuiNumber;
            GuiText = field.GuiText;
            IsGui = field.IsGui;
            ReadOnly = field.ReadOnly;
            Label = field.Label;
            LabelShow = field.LabelShow;
            Template = field.Template;
            Height = field.Height;
            Width = field.Width;
            OwnerAlignment = field.OwnerAlignment;
            DataUnitType = field.DataUnitType;

            // if we want to handle enable disable checking
            if (manager != null)
            {
                // The manager is told only about Boolean fields and fields that have
                // enable/disable entries, since only those can take part in enable/disable links.
                // The check uses this field's Type, which was copied above, together with the
                // source's entries.
                if (Type == FieldDataType.Boolean || field.EnabledDisabledBy != null && field.EnabledDisabledBy.Length != 0)
                {
                    manager.NofityFieldWasCopied(field, this);
                }
            }
        }

        public override DynDataCache CreateChild()
        {
            // no children
            return null;
        }

        public override void PrintContent()
        {
            // the FieldCache class cannot print content
        }

        public override void RemoveChild(DynDataCache child)
        {
            // this class has no children
        }

        /// <summary>Resets the old properties</summary>
        public void ResetOldProperties()
        {
            oldDataEnum = null;
            oldGuiNumber = 0;
            hasOldGuiNumber = false;
            oldType = FieldDataType.Unknown;
        }

        /// <summary>
        /// Throws if manager is null, unlike CopyFrom, and throws if newParent is not a
        /// GroupElementCache.
        /// </summary>
        public override void SetNewParent(DynDataCache newParent, EnableDisableManager manager)
        {
            // The old element and the old field number are captured before the reassignment below,
            // because MovedField needs both.
            var oldGroupElement = groupElement;
            var oldFieldNo = fieldNo;

            var newGroupElement = (GroupElementCache)newParent;

            var hasMovedFlag = oldGroupElement.Group.Flag.FlagNo != newGroupElement.Group.Flag.FlagNo;

            // The manager is notified while this field still reports its old key. The new flag is
            // notified only when the move crosses flags.
            manager.NotifyFieldWasMoved(this, hasMovedFlag);
            manager.NotifyFlagWasChanged(oldGroupElement.Group.Flag);
            if (hasMovedFlag)
            {
                manager.NotifyFlagWasChanged(newGroupElement.Group.Flag);
            }

            groupElement = newGroupElement;
            // A new number is picked inside the target element so the field does not collide with
            // existing ones. Equality and the hash code change here, so the field must not sit in
            // a hashed collection while it moves.
            FieldNo = groupElement.GetAvailableFieldNo(this);

            manager.MovedDynDataCache = new MovedField(this, oldGroupElement, groupElement, oldFieldNo, manager.FieldTableName);
        }

        public override void SortChildren()
        {
            // this class has no children
        }
        
        public override int GetHashCode()
        {
            return HashCodeHelper.Generate(FieldNo, GroupElementNo, GroupNo, FlagNo);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FieldCache);
        }

        public bool Equals(FieldCache other)
        {
            // If parameter is null, return false.
            if (other is null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Return true if keys match
            return FieldNo == other.FieldNo
                && GroupElementNo == other.GroupElementNo
                && GroupNo == other.GroupNo
                && FlagNo == other.FlagNo;
        }
    }
}
