/*
 * Keeps report field values in memory only, with no database access. CreateField records a
 * ReportData row and a ReportFieldData under each four-part key. GetField, GetOrCreateField and
 * GetAsArray read them back. SetFlagCacheForReport builds the window cache from a single report
 * flag. The manager counts as read-only until a Report is assigned to Item.
 */
namespace Domain.Services.DynGUI
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    using Domain.DynGui;

    using Infrastructure.DynGUI;

    public class ReportFieldDataManager : IReportFieldDataManager
    {
        /// <summary>
        /// Keyed exactly like fieldDataCache; CreateField adds to both maps together.
        /// </summary>
        private readonly Dictionary<FieldKey, ReportData> dynGuiData;
        private readonly Dictionary<FieldKey, ReportFieldData> fieldDataCache;

        public ReportFieldDataManager()
        {
            this.dynGuiData = new Dictionary<FieldKey, ReportData>();
            this.fieldDataCache = new Dictionary<FieldKey, ReportFieldData>();
        }

        public Report Item { get; set; }

        public bool ReadOnly => !this.HasItem();

        public bool MarkElements => false;

        /// <summary>
        /// 0 when no report is set.
        /// </summary>
        public int ItemId => this.Item?.Id ?? 0;

        public WindowCache WindowCache { get; private set; }

        public bool FlagIsReadOnly(string no)
        {
            return false;
        }

        public bool HasAnyFieldDataChanged()
        {
            return false;
        }

        public bool HasItem()
        {
            return this.Item != null;
        }

        public MarkType GetMarkTypeIfFlagHasAny(string flagNo)
        {
            return MarkType.None;
        }

        public IDynamicFieldData[] GetAsArray(string flagNo)
        {
            // No sorting is applied; the array follows the dictionary's own enumeration order.
            return this.fieldDataCache.Where(fieldData => fieldData.Key.FlagNo == flagNo).Select(fieldData => fieldData.Value).ToArray();
        }

        public object[] GetAsArrayVulcan(string flagNo)
        {
            // The typed array converts to object[] through array covariance, so the elements stay
            // ReportFieldData instances.
            return this.GetAsArray(flagNo);
        }

        public IDerivedFieldData[] GetAllDerivedData()
        {
            throw new NotImplementedException();
        }

        public IDynamicFieldData GetOrCreateField(FieldCache field)
        {
            // Looks up first, so repeated calls for the same definition return the same object
            // instead of tripping CreateField's duplicate check.
            var fieldData = this.GetField(field);

            if (fieldData != null)
            {
                return fieldData;
            }

            return this.CreateField(field);
        }

        public IDynamicFieldData GetField(FieldCache fieldDefinition)
        {
            // The definition is used as an IFieldKey, and the new key compares by value, so it
            // matches keys created earlier from other objects.
            var key = new FieldKey(fieldDefinition);

            if (this.fieldDataCache.TryGetValue(key, out var fieldData))
            {
                return fieldData;
            }

            return null;
        }

        public IDynamicFieldData CreateField(FieldCache fieldDefinition)
        {
            var key = new FieldKey(fieldDefinition);

            // Duplicate keys throw here, whereas the room manager's CreateField returns the
            // existing field instead.
            if (this.fieldDataCache.ContainsKey(key))
            {
                throw new InvalidOperationException(string.Format("Key {0} already exists", key));
            }

            // Item is captured as it is now; assigning a different report later does not change
            // rows already created.
            var data = new ReportData
                           {
                               FlagNo = fieldDefinition.FlagNo,
                               GroupNo = fieldDefinition.GroupNo,
                               GroupElementNo = fieldDefinition.GroupElementNo,
                               FieldNo = fieldDefinition.FieldNo,
                               Report = this.Item
                           };

            // The duplicate check above also covers this map, whose Add would otherwise throw,
            // because both maps always receive the same keys.
            this.AddData(key, data);

            var reportFieldData = new ReportFieldData(fieldDefinition);
            this.fieldDataCache.Add(key, reportFieldData);
            return reportFieldData;
        }

        public object[] GetAllDerivedDataVulcan()
        {
            throw new NotImplementedException();
        }

        public void LoadById(int id)
        {
        }

        public bool Save()
        {
            return true;
        }

        public void SetFlagCacheForReport(FlagCache reportFlag)
        {
            // Each call replaces any earlier cache with a new one holding only this flag.
            this.WindowCache = new WindowCache("Report", true);
            this.WindowCache.AddFlag(reportFlag);
        }

        protected void Initialize(Report item)
        {
            this.fieldDataCache.Clear();

            foreach (var pair in this.dynGuiData)
            {
                var key = pair.Key;
                var definition = this.WindowCache.GetField(key.FlagNo, key.GroupNo, key.GroupElementNo, key.FieldNo);
                if (definition != null)
                {
                    var reportFieldData = new ReportFieldData(definition);
                    this.fieldDataCache.Add(key, reportFieldData);
                }
            }
        }

        private void AddData(Domain.DynGui.IFieldKey fieldKey, ReportData data)
        {
            this.dynGuiData.Add(this.ToFieldKey(fieldKey), data);
        }

        private FieldKey ToFieldKey(Domain.DynGui.IFieldKey fieldKey) => fieldKey as FieldKey ??
                                                                         new FieldKey(fieldKey);
    }
}
