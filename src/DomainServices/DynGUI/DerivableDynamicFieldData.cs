/*
 * Extends a dynamic field with a second, standard value that the field can be derived from, so it
 * knows both what it holds and what it would hold by default. Subclasses call
 * SetDerivedObjectValue with context data to pick the standard value that matches the field's data
 * type, and they set IsDerived. Overwritten then compares the current value with that standard,
 * and DisplayValue shows the standard plain text for text areas.
 */
using Languages;

namespace Domain.Services.DynGUI
{
    public abstract class DerivableDynamicFieldData : DynamicFieldData, IDerivedFieldData
    {
        /// <summary>
        /// Kept apart from the current value held by the base class, and written only through
        /// SetStandardValue.
        /// </summary>
        private object standardValue;

        protected DerivableDynamicFieldData( Domain.DynGui.FieldCache fieldCache, Domain.DynGui.DynGuiData data ) : base( fieldCache, data )
        {
        }

        public object StdValueAsObject
        {
            get { return standardValue; }
        }

        /// <summary>
        /// Only subclasses set this, and while it is false Overwritten is false whatever the values
        /// are.
        /// </summary>
        public bool IsDerived { get; protected set; }

        public bool Overwritten
        {
            // Compares the values, so a boxed number or bool equal to the standard is not
            // overwritten.
            get
            { return IsDerived && !Equals( ValueAsObject, StdValueAsObject ); }
        }

        /// <summary>
        /// The plain-text form of the standard for text areas, which only SetDerivedObjectValue
        /// fills.
        /// </summary>
        protected string StandardTextData { get; set; }

        protected override string DisplayValue( object value )
        {
            if (value == null)
            {
                return string.Empty;
            }

            switch (this.FieldDataType)
            {
                case Infrastructure.FieldDataType.LOGICFIELD:
                    return this.BoolToLanguage( (bool) value );

                case Infrastructure.FieldDataType.TEXTAREA:
                    return this.StandardTextData;

                default:
                    return value.ToString();
            }
        }

        protected void SetDerivedObjectValue( Domain.DynGui.IDynGuiContextData data )
        {
            object valueToSet;
            switch (this.FieldDataType)
            {
                case Infrastructure.FieldDataType.NUMBERFIELD:
                    valueToSet = data.StdNumericValue;
                    break;

                case Infrastructure.FieldDataType.LOGICFIELD:
                    valueToSet = data.StdLogicValue;
                    break;

                case Infrastructure.FieldDataType.TEXTAREA:
                    // For a text area both parts are taken: the HTML becomes the standard value
                    // and the plain text goes to StandardTextData.
                    valueToSet = data.StdHtmlValue;
                    this.StandardTextData = data.StdTextValue;
                    break;

                default:
                    valueToSet = data.StdTextValue;
                    break;
            }

            this.SetStandardValue( valueToSet );
        }

        protected void SetStandardValue( object value )
        {
            this.standardValue = value;
        }
    }
}
