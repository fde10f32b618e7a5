/*
 * Extension methods that change an AttributeDefinition in place and return the same object, so
 * calls can be chained. Most of them either assign one property directly or replace AttributeType
 * with the result of AttributeType.Mutate for a single setting. Every method carries an Obsolete
 * warning that it breaks cached instances of AttributeDefinition, and most warnings point to
 * AsProxy().
 */
using Infrastructure.Units;
using System;

namespace Infrastructure.ORM.Attribute
{
    public static class AttributeDefinitionMutableExtensions
    {
        [Obsolete("Use AsProxy(). Breaks cached instance of AttributeDefinition")]
        public static TDef OverrideLabel<TDef>(this TDef me, FormattableString label) where TDef : AttributeDefinition
        {
            // The label is written into the passed instance itself, so every holder of that same
            // object sees the new label; returning it lets calls chain.
            me.LabelFormat = label;
            return me;
        }

        [Obsolete("Use AsProxy(). Breaks cached instance of AttributeDefinition")]
        public static TDef OverrideHelpText<TDef>(this TDef me, FormattableString helpText) where TDef : AttributeDefinition
        {
            me.HelpTextFormat = helpText;
            return me;
        }

        [Obsolete("Use AsProxy(). Breaks cached instance of AttributeDefinition")]
        public static TDef OverrideNumberOfDigits<TDef>(this TDef me, int numberOfDigits) where TDef : AttributeDefinition
        {
            me.NumberOfDigits = numberOfDigits;
            return me;
        }

        [Obsolete("Use AsProxy(). Breaks cached instance of AttributeDefinition")]
        public static TDef OverridePrecision<TDef>(this TDef me, int precision) where TDef : AttributeDefinition
        {
            me.Precision = precision;
            // Keeps AttributeType's decimal precision in step with Precision. For example,
            // Precision set to 2 while AttributeType.DecimalPrecision is 4 makes Mutate produce a
            // type with precision 2; if both are already 2, AttributeType is left untouched.
            if (me.AttributeType.DecimalPrecision != me.Precision)
                me.AttributeType = me.AttributeType.Mutate(decimalPrecision: precision);
            return me;
        }

        [Obsolete("Breaks cached instance of AttributeDefinition")]
        public static TDef OverrideAttributeGroup<TDef>(
            this TDef me, FormattableString attributeGroupFormat) where TDef : AttributeDefinition
        {
            me.AttributeGroupFormat = attributeGroupFormat;
            return me;
        }

        [Obsolete("Use AsProxy(). Breaks cached instance of AttributeDefinition")]
        public static TDef OverrideIsReadOnly<TDef>(this TDef me, bool isReadOnly) where TDef : AttributeDefinition
        {
            me.IsReadOnly = isReadOnly;
            return me;
        }


        [Obsolete("Breaks cached instance of AttributeDefinition")]
        public static TDef OverrideUnitType<TDef>(this TDef attributeDefinition, UnitTypes newUnitType) where TDef : AttributeDefinition
        {
            // Mutate is given only the unit type, and its result replaces AttributeType on this
            // instance.
            attributeDefinition.AttributeType =
                attributeDefinition.AttributeType.Mutate(unitType: newUnitType);
            return attributeDefinition;
        }

        [Obsolete("Breaks cached instance of AttributeDefinition")]
        public static TDef OverrideVisibility<TDef>(this TDef attributeDefinition, AttributeTypeVisibility newVisibility) where TDef : AttributeDefinition
        {
            attributeDefinition.AttributeType = attributeDefinition.AttributeType.Mutate(visibility: newVisibility);
            return attributeDefinition;
        }

        /// <summary>
        /// Internal, like OverrideAllowNullValue, so it can only be called from within this
        /// assembly.
        /// </summary>
        [Obsolete("Breaks cached instance of AttributeDefinition")]
        internal static TDef OverrideDataType<TDef>(this TDef attributeDefinition, AttributeDataType newDataType) where TDef : AttributeDefinition
        {
            attributeDefinition.AttributeType = attributeDefinition.AttributeType.Mutate(dataType: newDataType);
            return attributeDefinition;
        }

        /// <summary>
        /// This is the only method here constrained to DbValueAttributeDefinition, the type through
        /// which AllowNullValue is set.
        /// </summary>
        [Obsolete("Breaks cached instance of AttributeDefinition")]
        internal static TDef OverrideAllowNullValue<TDef>(this TDef attributeDefinition, bool shouldAllowNullValue) where TDef : DbValueAttributeDefinition
        {
            attributeDefinition.AllowNullValue = shouldAllowNullValue;
            return attributeDefinition;
        }
    }
}
