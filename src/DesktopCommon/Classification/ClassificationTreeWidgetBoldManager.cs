using System.Collections.Generic;
using Domain;
using Infrastructure.Data;

namespace Desktop.Common.Classification
{
    /// <summary>
    /// Shows bold the classification entries an article or a system has; the entries in use are
    /// read once, at the first question.
    /// </summary>
    public class ClassificationTreeWidgetBoldManager : IClassificationTreeWidgetBoldManager
    {
        private readonly ISqlExecuter executer;
        private HashSet<int> entriesInUse;

        public ClassificationTreeWidgetBoldManager(ISqlExecuter executer)
        {
            this.executer = executer;
        }

        public bool IsBold(ClassificationEntry entry)
        {
            if (entriesInUse == null)
            {
                var read = new HashSet<int>();
                executer.ExecuteToReader("SELECT classification_entry_id FROM article_classification UNION SELECT classification_entry_id FROM system_classification",
                    reader =>
                    {
                        while (reader.Read())
                            read.Add(reader.GetInt32(0));
                    }, new ParamDictionary());
                entriesInUse = read;
            }

            return entry != null && entriesInUse.Contains(entry.Id);
        }
    }
}
