using System.Collections.Generic;
using System.Linq;
using Integration.IFCImport.Systems.Model;

namespace Integration.IFCImport.Systems.ClassificationSuggestions
{
    /// <summary>
    /// Suggests TFM system codes from component codes. TFM numbers systems by the building part of
    /// NS 3451 (three digits, e.g. "442"); a component classified with a deeper NS 3451 code
    /// ("4421") belongs to the system of its first three digits. The two-letter TFM component
    /// codes ("RY") name no building part and give no suggestion.
    /// </summary>
    public class SystemClassificationsFromComponentClassificationsServiceTfm : ISystemClassificationsFromComponentClassificationsService
    {
        private const int SystemCodeLength = 3;

        public IEnumerable<string> GetSuggestionsFor(IEnumerable<string> componentClassificationCodes)
        {
            return componentClassificationCodes
                .Where(code => code != null)
                .Select(code => code.Trim())
                .Where(code => code.Length >= SystemCodeLength && code.Take(SystemCodeLength).All(char.IsDigit))
                .Select(code => code.Substring(0, SystemCodeLength))
                .Distinct()
                .ToList();
        }
    }
}
