namespace Domain.Services.DynGUI
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;

    using Domain.DynGui;

    using Infrastructure.Data;
    using Infrastructure.DynGUI;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Persistence;

    /// <summary>
    /// Field data manager of a project's function programme, backed by function_program_data_project.
    /// </summary>
    public class FunctionProgramProjectFieldDataManager : FieldDataManager<ProjectEntity, ProjectFieldData, FunctionProgramDataProject>
    {
        private readonly IDbItemBuilder<FunctionProgramDataProject> dataReader;
        private readonly DynGuiModel model;

        public FunctionProgramProjectFieldDataManager(
            DynGuiModel model,
            IDbItemBuilder<FunctionProgramDataProject> dataReader,
            IDbItemPersister<FunctionProgramDataProject> persister,
            ISqlExecuter sqlExecuter)
            : base(persister, sqlExecuter)
        {
            this.model = model;
            this.dataReader = dataReader;
        }

        public override int ItemId => 0;

        public override bool MarkElements => false;

        public override bool ReadOnly => !this.HasItem();

        public override bool FlagIsReadOnly(string no) => this.ReadOnly;

        public override MarkType GetMarkTypeIfFlagHasAny(string flagNo) => MarkType.None;

        public override IDerivedFieldData[] GetAllDerivedData() => Array.Empty<IDerivedFieldData>();

        /// <summary>
        /// Projects are keyed by their number, not by an integer id: a project is loaded with
        /// LoadFrom, and the DynGuiControl's LoadById (with this manager's ItemId) reads it again.
        /// </summary>
        public override void LoadById(int id)
        {
            if (!this.HasItem())
            {
                throw new NotSupportedException("Projects are loaded with LoadFrom");
            }

            this.Refresh(this.Item);
        }

        public override IDynamicFieldData CreateField(FieldCache fieldDefinition)
        {
            var data = new FunctionProgramDataProject
                           {
                               ProjectNo = this.Item.Id,
                               FlagNo = fieldDefinition.FlagNo,
                               GroupNo = fieldDefinition.GroupNo,
                               GroupElementNo = fieldDefinition.GroupElementNo,
                               FieldNo = fieldDefinition.FieldNo
                           };
            var fieldData = this.FieldDataCache.GetOrAdd(new FieldKey(fieldDefinition), new ProjectFieldData(fieldDefinition, data));
            this.AddData(fieldDefinition, data);
            return fieldData;
        }

        protected override void Initialize(ProjectEntity item)
        {
            var result = this.dataReader.Filter(f => f.Where(r => r.ProjectNo).IsEqualTo(item.Id)).Get();
            this.SetDynGuidData(result);

            // Stored rows with no field in the model get no field object.
            var items = new Dictionary<FieldKey, ProjectFieldData>();
            foreach (var pair in this.DynGuiData)
            {
                var field = this.model.GetField(pair.Key.FlagNo, pair.Key.GroupNo, pair.Key.GroupElementNo, pair.Key.FieldNo);
                if (field is not null)
                {
                    items.Add(pair.Key, new ProjectFieldData(field.FieldCache, pair.Value));
                }
            }

            this.FieldDataCache = new ConcurrentDictionary<FieldKey, ProjectFieldData>(items);
        }

        protected override void Refresh(ProjectEntity item)
        {
            this.Initialize(item);
        }
    }
}
