/*
 * Wraps one record of dynamic form data as an editable field, copying its identity, label,
 * read-only flag and data type from the field definition at construction. The field keeps a
 * current value in memory, and every accepted set also writes it into one typed slot of the
 * record. Each switch picks that slot (numeric, logic, HTML or text) from the field data type.
 * SetObjectValue loads the in-memory value from a record without writing back, so subclasses use
 * it to fill the field and use the ValueAsObject setter to change it.
 */
using Infrastructure;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using Languages;

namespace Domain.Services.DynGUI
{
    public abstract class DynamicFieldData : IDynamicFieldData
    {
        /// <summary>
        /// The record that SetCurrentValue writes into; it is the same instance for the whole life
        /// of the field.
        /// </summary>
        private readonly Domain.DynGui.DynGuiData data;
        private object currentValue;

        protected DynamicFieldData( Domain.DynGui.FieldCache fieldCache, Domain.DynGui.DynGuiData data )
        {
            this.data = data;
            this.FlagNo = fieldCache.FlagNo;
            this.GroupNo = fieldCache.GroupNo;
            this.GroupElementNo = fieldCache.GroupElementNo;
            this.FieldNo = fieldCache.FieldNo;
            this.ReadOnly = fieldCache.ReadOnly;
            this.Label = fieldCache.Label;
            this.FieldDataType = fieldCache.Type;
            // The database string is worked out once here, so changing FieldDataType later leaves
            // FieldType as it was.
            this.FieldType = FieldDataTypeHelper.GetFieldDatabaseValue( this.FieldDataType );
            this.ToolTipText = string.Empty;
        }

        public string FlagNo { get; protected set; }

        public string GroupNo { get; protected set; }

        public string GroupElementNo { get; protected set; }

        public string FieldNo { get; protected set; }

        public bool ReadOnly { get; protected set; }

        public string Label { get; protected set; }

        public MarkType MarkType { get; protected set; }

        public string ToolTipText { get; protected set; }

        public string FieldType { get; protected set; }

        public object ValueAsObject
        {
            get { return currentValue; }
            // On a read-only field the assignment is dropped without an error, and neither the
            // in-memory value nor the record changes.
            set
            {
                if (!ReadOnly)
                {
                    currentValue = value;
                    SetCurrentValue( value );
                }
            }
        }

        /// <summary>
        /// Text areas hold HTML as their current value, so this returns their plain text instead.
        /// </summary>
        public object OverwrittenValueAsObject
        {
            get
            {
                if (FieldDataType == FieldDataType.TEXTAREA)
                {
                    return TextData;
                }

                return currentValue;
            }
        }

        protected string TextData { get; private set; }

        protected FieldDataType FieldDataType { get; set; }

        protected string BoolToLanguage( bool value )
        {
            return value ? Language.GetLang( "LANG_YES" ) : Language.GetLang( "LANG_ANSWER_NO" );
        }

        /// <summary>
        /// Only the in-memory value and TextData are filled: the record passed in is read, not
        /// written, and the constructor's record is not touched.
        /// </summary>
        protected void SetObjectValue( Domain.DynGui.DynGuiData dataToSet )
        {
            switch (this.FieldDataType)
            {
                case Infrastructure.FieldDataType.NUMBERFIELD:
                    this.currentValue = dataToSet.NumericValue;
                    break;

                case Infrastructure.FieldDataType.LOGICFIELD:
                    this.currentValue = dataToSet.LogicValue;
                    break;

                case Infrastructure.FieldDataType.TEXTAREA:
                    this.currentValue = dataToSet.HtmlValue;
                    this.TextData = dataToSet.TextValue;
                    break;

                default:
                    this.currentValue = dataToSet.TextValue;
                    break;
            }
        }

        /// <summary>
        /// Each type converts the value with Utils.ConvertTo into the one record slot for that
        /// type; a text area's plain-text slot is not written here.
        /// </summary>
        protected void SetCurrentValue( object value )
        {
            switch (FieldDataType)
            {
                case FieldDataType.NUMBERFIELD:
                    this.data.NumericValue = Utils.ConvertTo<decimal>( value );
                    break;

                case FieldDataType.LOGICFIELD:
                    this.data.LogicValue = Utils.ConvertTo<bool>( value );
                    break;

                case FieldDataType.TEXTAREA:
                    this.data.HtmlValue = Utils.ConvertTo<string>( value );
                    break;

                default:
                    this.data.TextValue = Utils.ConvertTo<string>( value );
                    break;
            }
        }

        public abstract void Revert();

        /// <summary>
        /// A logic field's value must be a boxed bool or the cast throws InvalidCastException; a
        /// text area shows TextData whatever value is passed.
        /// </summary>
        protected virtual string DisplayValue( object value )
        {
            if (value == null)
            {
                return string.Empty;
            }

            switch (FieldDataType)
            {
                case FieldDataType.LOGICFIELD:
                    return BoolToLanguage( (bool) value );

                case FieldDataType.TEXTAREA:
                    return TextData;

                default:
                    return value.ToString();
            }
        }
    }
}
