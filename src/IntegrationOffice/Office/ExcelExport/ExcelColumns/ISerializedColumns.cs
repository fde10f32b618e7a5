/*
 * Contracts for export columns and their textual form. A column supplies its header, format and
 * group, and computes its values from a sequence of items. A serializer turns definition strings
 * into columns, and a factory creates one serializer for each item type.
 */
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using System;
using System.Collections.Generic;

namespace Integration.Office.ExcelExport.ExcelColumns
{
    public interface IExcelColumn
    {
        string Definition { get; }
        string Format { get; }
        string DisplayName { get; }
        string GroupName { get; }
        IList<AttributeDefinition> AttributeDefinitions { get; }
        /// <summary>
        /// Computes this column's cell values for the given items.
        /// </summary>
        IList<object> Values(IEnumerable<IParametricItemRead> dataSource);
    }
    public interface ISerializedColumns
    {
        IList<IExcelColumn> FromString(string[] columns);
        /// <summary>
        /// Resolves one definition string to a column, using the builder to look up attribute
        /// descriptors by column id.
        /// </summary>
        IExcelColumn GetColumn(string definition, IExcelColumnBuilder columnBuilder);
    }

    public interface ISerializedColumnsFactory
    {
        ISerializedColumns Create(Type fromType);
    }
}
