using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Checks a built configuration: every element (AttributeElementValidator) and, when a key is
    /// required, that there is exactly one key element. All problems go into one message.
    /// </summary>
    public class AttributeConfigurationValidator
    {
        private readonly AttributeConfigurationKeyOption keyOption;

        public AttributeConfigurationValidator(AttributeConfigurationKeyOption keyOption)
        {
            this.keyOption = keyOption;
        }

        public bool Validate(IAttributeConfiguration configuration, out string errorMessage)
        {
            var messages = new StringBuilder();
            var uniqueNames = new HashSet<string>();
            foreach (var element in configuration.Elements)
            {
                if (!new AttributeElementValidator(element, element.ExternalSystemSupportsAttributeCreation).Validate(uniqueNames, out var elementMessage))
                {
                    messages.Append(elementMessage);
                }
            }

            if (keyOption == AttributeConfigurationKeyOption.Definitive)
            {
                var keys = configuration.Elements.Count(e => e.Direction == AttributeConfigurationElementDirection.Key);
                if (keys == 0)
                {
                    messages.Append($"{Languages.Language.Get("LANG_ERROR")}: {Languages.Language.Get("LANG_CONFIGURATION_HAS_NO_KEY_ATTRIBUTE")}" + Environment.NewLine);
                }
                else if (keys > 1)
                {
                    messages.Append($"{Languages.Language.Get("LANG_ERROR")}: {Languages.Language.Get("LANG_CONFIGURATION_HAS_MORE_THAN_ONE_KEY_ATTRIBUTE")}" + Environment.NewLine);
                }
            }

            errorMessage = messages.ToString();
            return errorMessage.Length == 0;
        }
    }
}
