using System;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// An attribute stored in one column (<see cref="DbAttribName"/>) of the relation the alias
    /// <see cref="TableRelationAlias"/> names; it is written by inserts and updates.
    /// </summary>
    public class DbValueAttributeDefinition : DbAttributeDefinition, IContextDbAttributeDefinition
    {
        public DbValueAttributeDefinition(
            string stringId,
            FormattableString labelFormat,
            string relationAlias,
            string columnName,
            bool isReadOnly,
            bool replaceEmptyWithNull,
            AttributeType attributeType)
            : base(stringId)
        {
            LabelFormat = labelFormat;
            TableRelationAlias = relationAlias ?? string.Empty;
            DbAttribName = columnName;
            IsReadOnly = isReadOnly;
            ReplaceEmptyWithNull = replaceEmptyWithNull;
            AllowNullValue = true;
            AttributeType = attributeType ?? new AttributeType(AttributeDataType.Text);
            Precision = AttributeType.DecimalPrecision;
        }

        /// <summary>
        /// The string id is the column name.
        /// </summary>
        public DbValueAttributeDefinition(
            FormattableString labelFormat,
            string relationAlias,
            string databaseAttributeName,
            bool isReadOnly,
            bool replaceEmptyValueWithNull,
            AttributeType attributeType)
            : this(databaseAttributeName, labelFormat, relationAlias, databaseAttributeName, isReadOnly, replaceEmptyValueWithNull, attributeType)
        {
        }

        public string DbAttribName { get; }

        public string TableRelationAlias { get; }

        /// <summary>
        /// An empty value (empty string) is written as NULL.
        /// </summary>
        public bool ReplaceEmptyWithNull { get; }

        public bool AllowNullValue { get; set; }

        /// <summary>
        /// Part of the key that identifies the row: a serial id, or a column the mapper names as key.
        /// </summary>
        public bool IsKey => isKey || AttributeType.DataType == AttributeDataType.Id;

        private bool isKey;

        public void MarkAsKey()
        {
            isKey = true;
        }

        public override string SelectAttrib => GetSelectAttrib(TableRelationAlias);

        public override string SelectAs => GetSelectAs(TableRelationAlias);

        public override string ReturningSelectPart => $"{DbAttribName} AS {SelectAs}";

        public string GetSelectAttrib(string relationAlias)
        {
            return string.IsNullOrEmpty(relationAlias) ? DbAttribName : relationAlias + "." + DbAttribName;
        }

        public string GetSelectAs(string relationAlias)
        {
            return string.IsNullOrEmpty(relationAlias) ? StringId : relationAlias + "_" + StringId;
        }

        /// <summary>
        /// A copy with the same settings, for a mapper that changes it without touching the original.
        /// </summary>
        public virtual DbValueAttributeDefinition Clone()
        {
            return (DbValueAttributeDefinition)MemberwiseClone();
        }
    }
}
