/*
 * Adds convenience overloads to any IAttributeDefinitionBuilderFluent builder. Each *Constant
 * method looks up a text by its key through Language.Get and hands the result to the matching
 * With* method, so a caller can pass a key instead of building a FormattableString.
 */
using Infrastructure.Extensions;
using Languages;

namespace Infrastructure.ORM.Attribute
{
    public static class AttributeDefinitionBuilderFluentExtensions
    {
        public static TFluent WithLabelConstant<TFluent>(this IAttributeDefinitionBuilderFluent<TFluent> self, string labelConstant)
        {
            return self.WithLabel(Language.Get(labelConstant));
        }
        public static TFluent WithLabel<TFluent>(this IAttributeDefinitionBuilderFluent<TFluent> self, IAttributeDefinition otherAttribute)
        {
            // Reuses the label of another definition: its Label goes through ToFormattableOrEmpty
            // before reaching the builder's own WithLabel.
            return self.WithLabel(otherAttribute.Label.ToFormattableOrEmpty());
        }

        public static TFluent WithDescriptionConstant<TFluent>(this IAttributeDefinitionBuilderFluent<TFluent> self, string labelConstant)
        {
            return self.WithDescription(Language.Get(labelConstant));
        }

        public static TFluent WithLongLabelConstant<TFluent>(this IAttributeDefinitionBuilderFluent<TFluent> self, string longLabelConstant)
        {
            return self.WithLongLabel(Language.Get(longLabelConstant));
        }

        public static TFluent WithHelpTextConstant<TFluent>(this IAttributeDefinitionBuilderFluent<TFluent> self, string labelConstant)
        {
            return self.WithHelpText(Language.Get(labelConstant));
        }

        public static TFluent WithGroupLabelConstant<TFluent>(this IAttributeDefinitionBuilderFluent<TFluent> self, string labelConstant)
        {
            return self.WithGroupLabel(Language.Get(labelConstant));
        }

        /// <summary>
        /// The parameterless form always passes true; to clear the flag, call the builder's own
        /// overload with false.
        /// </summary>
        public static TFluent WithRequiresContextInLabel<TFluent>(this IAttributeDefinitionBuilderFluent<TFluent> self)
        {
            return self.WithRequiresContextInLabel(true);
        }
    }
}
