/*
 * Checks one attribute configuration element before it is used, appending localized error lines to
 * an out message and returning true only when no check added text. Apart from the early return for
 * a missing galteNix definition, all checks run and accumulate, so one call can report several
 * errors. Reusing one uniqueNames set across calls lets a later element with an already recorded
 * external attribute id be reported as not unique.
 */
using System;
using System.Collections.Generic;

namespace Integration.Concepts
{
 public class AttributeElementValidator
  {
        private readonly IAttributeConfigurationElement element;
        /// <summary>
        /// When true, a missing external attribute definition is not reported as an error.
        /// </summary>
        private readonly bool externalSystemSupportsAttributeCreation;

        public AttributeElementValidator(IAttributeConfigurationElement element, bool externalSystemSupportsAttributeCreation)
        {
            this.element = element;
            this.externalSystemSupportsAttributeCreation = externalSystemSupportsAttributeCreation;
           
        }

        /// <summary>
        /// The result depends only on whether errorMsg is still empty, so every error branch must
        /// append non-empty text to count as a failure.
        /// </summary>
        public bool Validate(HashSet<string> uniqueNames, out string errorMsg)
        {
            errorMsg = string.Empty;

            // A missing galteNix attribute ends validation at once, so no later check runs and the
            // name is not recorded in uniqueNames.
            if (element.GaltenixAttributeDefinition == null)
            {
                if (element.GaltenixAttributeDefinition == null)
                {
                    errorMsg += $"{Languages.Language.Get("LANG_ERROR")}: {Languages.Language.Get("LANG_GALTENIX_ATTRIBUTE")} " +
                                $" '{element.GaltenixAttributeLabel}' {Languages.Language.Get("LANG_DOES_NOT_EXIST")}" + Environment.NewLine;
                }

                return false;
            }

            if (element.ExternalAttributeDefinition == null && !externalSystemSupportsAttributeCreation)
            {
                errorMsg += $"{Languages.Language.Get("LANG_ERROR")}: {Languages.Language.Get("LANG_MODEL_ATTRIBUTE")} " +
                            $" '{element.ExternalAttributeLabel}' {Languages.Language.Get("LANG_DOES_NOT_EXIST")}" + Environment.NewLine;
            }

            // An attribute with no import attribute counts as read-only on the galteNix side.
            bool isGaltenixAttributeReadOnly = element.GaltenixImportAttribute == null;
            // Only the ToGaltenix direction is checked against the galteNix read-only state, and
            // only the ToExternalApplication direction against the external one.
            if (element.Direction == AttributeConfigurationElementDirection.ToGaltenix && isGaltenixAttributeReadOnly)
            {
                errorMsg += $"{Languages.Language.Get("LANG_ERROR")}: \"{element.GaltenixAttributeLabel}\" "
                             +
                            $" {Languages.Language.Get("LANG_IS_SET_TO_BE_OVERWRITTEN_WITH_DATA_BUT_IT_IS_MARKED_AS_READ_ONLY")}.";
            }

            // The null test comes first so that a missing external definition, allowed when
            // creation is supported, does not cause a dereference of IsReadOnly.
            if (element.Direction == AttributeConfigurationElementDirection.ToExternalApplication &&
                element.ExternalAttributeDefinition != null && element.ExternalAttributeDefinition.IsReadOnly)
            {
                errorMsg += $"{Languages.Language.Get("LANG_ERROR")}: \"{element.ExternalAttributeLabel}\" "
                            +
                            $" {Languages.Language.Get("LANG_IS_SET_TO_BE_OVERWRITTEN_WITH_DATA_BUT_IT_IS_MARKED_AS_READ_ONLY")}.";
            }

            // Uniqueness is decided by external attribute id, not by label; an element that fails
            // the read-only or existence checks is still recorded here.
            string uniqueName = element.ExternalAttributeId;
            if (uniqueNames.Contains(uniqueName))
            {
                errorMsg += $"{Languages.Language.Get("LANG_ERROR")}: \"{element.ExternalAttributeLabel}\" " + 
                            
                            $" {Languages.Language.Get("LANG_PARAMETER_NAME_IS_NOT_UNIQUE_ONLY_UNIQUE_ATTRIBUTE_NAMES_CAN_BE_USED_IN_CONFIGURATION")}."
                            ;
            }
            else
            {
                // A duplicate id is not added again, so the first element that recorded an id
                // keeps it.
                uniqueNames.Add(uniqueName);
            }

            return string.IsNullOrEmpty(errorMsg);
        }
    }
}
