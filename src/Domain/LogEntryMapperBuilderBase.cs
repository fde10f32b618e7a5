using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>
    /// The columns every log table shares (log_article, log_room, …); the mapper of each log type
    /// adds the key of the item it logs.
    /// </summary>
    public abstract class LogEntryMapperBuilderBase<TLogEntry> : DbItemMapperBuilderBase<TLogEntry>
        where TLogEntry : LogEntryBase, new()
    {
        protected LogEntryMapperBuilderBase(string logTable)
            : base(logTable)
        {
        }

        public override void Build()
        {
            SerialId("id").BindTo(x => x.Id);
            Value("time").BindTo(x => x.Time).WithAttributeType(new AttributeType(AttributeDataType.DateTime)).WithLabelConstant("LANG_TIME");
            Value("field").BindTo(x => x.Field).WithLabelConstant("LANG_FIELD");
            // Action and field in one column, as the legacy log lists show them: "Edit - Name".
            SelectAttribute(LogEntryBaseMapper.ActionFieldStringId, alias =>
                    $"{alias}.action || CASE WHEN length({alias}.field) > 0 THEN ' - ' || {alias}.field ELSE '' END")
                .WithAttributeType(AttributeDataType.String)
                .WithLabelConstant("LANG_ACTION");
            Value("old_value").BindTo(x => x.OldValue).WithLabelConstant("LANG_OLD_VALUE");
            Value("new_value").BindTo(x => x.NewValue).WithLabelConstant("LANG_NEW_VALUE");
            BelongsTo<GaltenixUser>("username").BindTo(x => x.User).ForeignKeyType(AttributeStorageType.String).AsReadOnly();
            Value("note").BindTo(x => x.Note).WithLabelConstant("LANG_LOG_NOTE");
            BelongsTo<ChangeList>("change_list").BindTo(x => x.ChangeList).AsReadOnly();
            Value("source").BindTo(x => x.ChangeSource).WithLabelConstant("LANG_CHANGE_SOURCE");
            BuildLoggedItem();
        }

        /// <summary>The relation to the item the row logs.</summary>
        protected abstract void BuildLoggedItem();
    }
}
