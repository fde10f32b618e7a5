/*
 * Lets attribute definition builders be chained. Every method returns TFluent, which each builder
 * here sets to its own type, so a chain such as WithLabel(...).AsReturning() keeps the concrete
 * builder. TFluent can be covariant (out) because it appears only as a return type.
 */
using Languages;
using System;

namespace Infrastructure.ORM.Attribute
{
    public interface IAttributeDefinitionBuilderFluentBasic<out TFluent>
    {
        TFluent SetVolatile();
    }

    public interface IAttributeDefinitionBuilderFluent<out TFluent> : IAttributeDefinitionBuilderFluentBasic<TFluent>
    {
        TFluent WithLabel(System.FormattableString labelFormat);
        TFluent WithDescription(System.FormattableString descriptionFormat);
        TFluent WithLongLabel(System.FormattableString longLabelFormat);
        TFluent WithHelpText(System.FormattableString descriptionFormat);
        TFluent WithGroupLabel(System.FormattableString groupLabelFormat);
        TFluent WithAttributeType(AttributeType at);
        TFluent WithAttributeType(AttributeDataType unitType);
        TFluent WithVisibility(AttributeTypeVisibility visibility);
        TFluent WithPublicId(string publicId);

        TFluent WithRequiresContextInLabel(bool requiresContextInLabel);

        TFluent AsReturning();
    }
}
