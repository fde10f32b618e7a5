using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Integration.Office.ExcelExport.ExcelColumns
{
    /// <summary>
    /// A spreadsheet column showing one attribute of the items: its label heads the column, each
    /// item gives its value of the attribute.
    /// </summary>
    public class ExcelColumn : IExcelColumn
    {
        private readonly IAttributeDescriptor descriptor;

        public ExcelColumn(IAttributeDescriptor descriptor)
        {
            this.descriptor = descriptor;
        }

        /// <summary>The attribute's string id, in the "s|" form of the stored column lists.</summary>
        public string Definition => "s|" + descriptor.StringId;

        public string Format => null;

        public string DisplayName => descriptor.Label;

        public string GroupName => descriptor.GroupName;

        public IList<AttributeDefinition> AttributeDefinitions => new List<AttributeDefinition> { descriptor.Attribute };

        public IList<object> Values(IEnumerable<IParametricItemRead> dataSource)
        {
            return dataSource.Select(item => item.GetValue(descriptor.Attribute)).ToList();
        }
    }
}
