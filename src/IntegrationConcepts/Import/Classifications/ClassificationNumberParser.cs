/*
 * Classifies a classification number string as a system or a component by regular expression and
 * splits it into location, system code, run numbers and, for components, component code and run
 * number. The type is decided first, and only the parse method for that type then reads named
 * groups; an Unknown result keeps default values apart from its Type.
 */
using System.Text.RegularExpressions;

namespace Integration.Concepts.Import.Classifications
{
    public class ClassificationNumberParser : IClassificationNumberParser
    {
        /// <summary>
        /// Anchored at both ends: "+AB=12.34" matches with classification "AB", systempre "12",
        /// systempost "34" and systempart the whole string.
        /// </summary>
        private readonly Regex systemRegex = new Regex(@"(?<systempart>^[+-](?<classification>\w+)=(?<systempre>\d+|\w+)\.(?<systempost>\d+|\w+))$");
        /// <summary>
        /// Anchored only at the start, so text after the run number is allowed: "+AB=12.34-CD5"
        /// gives componentNumber "CD", componentRunNumber "5" and systempart "+AB=12.34".
        /// </summary>
        private readonly Regex componentRegex = new Regex(@"(?<systempart>^[+-](?<classification>\w+)=(?<systempre>\d+|\w+)\.(?<systempost>\d+|\w+))-(?<componentNumber>[A-Z]{2})(?<componentRunNumber>\d+|\w+)");
        private readonly string noLocation = "XX";

        public ClassificationNumberParserResult Parse(string classificationNumber)
        {
            // Null or empty input yields Unknown, and neither parse method runs.
            var result = new ClassificationNumberParserResult {Type = GetClassificationType(classificationNumber)};

            if (result.Type == ObjectType.System)
            {
                ParseSystemResult(result, classificationNumber);
            }

            if (result.Type == ObjectType.Component)
            {
                ParseComponentResult(result, classificationNumber);
            }
            return result;
        }

        private void ParseSystemResult(ClassificationNumberParserResult result, string classificationNumber)
        {
            // This is only reached after IsMatch succeeded for the same regex, so a first match
            // exists.
            Match matchedResult = systemRegex.Matches(classificationNumber)[0];

            result.Location = matchedResult.Groups["classification"].Value;
            // "XX" in the location position marks the number as having no location, while Location
            // still holds "XX".
            if (result.Location == noLocation)
            {
                result.NoLocation = true;
            }

            result.SystemClassificationCode = matchedResult.Groups["systempre"].Value;
            result.SystemRunNumber = matchedResult.Groups["systempost"].Value;
            result.SystemPart = matchedResult.Groups["systempart"].Value;
        }

        private void ParseComponentResult(ClassificationNumberParserResult result, string classificationNumber)
        {
            Match matchedResult = componentRegex.Matches(classificationNumber)[0];

            result.Location = matchedResult.Groups["classification"].Value;
            if (result.Location == noLocation)
            {
                result.NoLocation = true;
            }
            
            result.SystemClassificationCode = matchedResult.Groups["systempre"].Value;
            result.SystemRunNumber = matchedResult.Groups["systempost"].Value;

            result.ComponentClassificationCode = matchedResult.Groups["componentNumber"].Value;
            result.ComponentRunNumber = matchedResult.Groups["componentRunNumber"].Value;

            result.SystemPart = matchedResult.Groups["systempart"].Value;
            result.HasComponent = true;
        }

        private ObjectType GetClassificationType(string classificationNumber)
        {
            if (string.IsNullOrEmpty(classificationNumber))
            {
                return ObjectType.Unknown;
            }

            // System is tested first; its end anchor makes a number with a component suffix fail
            // here and fall through to the component test.
            if (systemRegex.IsMatch(classificationNumber))
            {
                return ObjectType.System;
            }

            if (componentRegex.IsMatch(classificationNumber))
            {
                return ObjectType.Component;
            }

            return ObjectType.Unknown;
            
        }
    }
}
