/*
 * Turns one or more suggested classification codes into import classification records. Each code
 * is looked up through the cache manager, and a warning is logged on the builder for each code
 * that cannot be resolved.
 */
using System.Collections.Generic;
using System.Linq;
using Integration.IFCImport.Systems.Model;


namespace Integration.IFCImport.Systems.ClassificationSuggestions
{
    internal class ClassificationSuggestion
    {
        public ClassificationSuggestion(string classificationCode)
        {
            ClassificationCodes = new[] { classificationCode };
        }

        public ClassificationSuggestion(params string[] classificationCodes)
        {
            ClassificationCodes = classificationCodes;
        }

        /// <summary>
        /// The setter is public, so the codes can be replaced after construction, but the getter is
        /// private, so only GetClassificationRecords reads them.
        /// </summary>
        public string[] ClassificationCodes { private get; set; }

        public string SystemClassificationSuggestion { get; set; }

        public IEnumerable<IImportComponentClassification> GetClassificationRecords(IClassificationEntryCacheManager classificationManager, SystemAndComponentBuilder logger)
        {
            var classificationRecords = new List<IImportComponentClassification>();
            foreach (var code in ClassificationCodes)
            {
                var tempClassificationEntry = classificationManager.GetClassificationEntryByCode(code);

                // An unknown code is skipped with a warning instead of failing the whole call;
                // with codes A and B where only B resolves, one record comes back.
                if (tempClassificationEntry == null)
                {
                    logger.LogBuildWarning("Unable to get component classification from suggested code: '" + code + "'. Is the correct classification structure loaded in MIDAFEN?");
                }
                else
                {
                    classificationRecords.Add(new ImportComponentClassification(tempClassificationEntry));
                }
            }

            return classificationRecords;
        }
    }
}
