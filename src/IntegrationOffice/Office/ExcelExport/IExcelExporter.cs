/*
 * Contracts for the export pipeline. IDataSourceToPowerQuery turns a data source, or a type plus
 * filter and attribute descriptors, into an API URL or Power Query text, optionally paginated.
 * IExcelColumnBuilder maps column ids to attribute descriptors. IExporter writes through an
 * ISpreadSheetWriter, either from explicit columns and a filter or from a data source. IExporterV2
 * writes rows in order through an ILinearExcelWriter, with its header written separately.
 */
using Domain;
using Frontend.Controls.WPF.Lists;
using Domain.Services.Filter.OData;
using Frontend.Infrastructure.Progress;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Office.ExcelExport.ExcelColumns;
using Integration.Office.Telerik;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Integration.Office.ExcelExport
{
    public interface IDataSourceToPowerQuery
    {
        string GetApiUrl(ExcelExportDataSource source, IODataFilter filter);
        /// <summary>
        /// Overload for callers that have only a target type and the attributes to include, not a
        /// prepared data source.
        /// </summary>
        string GetApiUrl(Type targetType, IODataFilter filter, IEnumerable<IAttributeDescriptor> attributeDescriptors);
        string ToPowerQuery(ExcelExportDataSource source, IODataFilter filter);
        string ToPowerQuery(Type targetType, IODataFilter filter, IEnumerable<IAttributeDescriptor> attributeDescriptors);
        /// <summary>
        /// Same as ToPowerQuery, but the generated query fetches results in pages of pageSize.
        /// </summary>
        string ToPowerQueryPaginated(ExcelExportDataSource source, IODataFilter filter, int pageSize);
        string ToPowerQueryPaginated(Type targetType, IODataFilter filter, IEnumerable<IAttributeDescriptor> attributeDescriptors, int pageSize);
        /// <summary>
        /// Tells whether the type-based overloads can handle the given target type.
        /// </summary>
        bool IsSupported(Type targetType);
    }
}

namespace Integration.Office.ExcelExport
{
    public interface IExcelColumnBuilder
    {
        IAttributeDescriptor GetAttributeDescriptorForColumnId(
            string stringId);
    }
    public interface IExporter
    {
        /// <summary>
        /// Exports the given columns for items matching filter under a title.
        /// </summary>
        Task ExportAsync(ISpreadSheetWriter wrapper, 
                    string title, IEnumerable<IExcelColumn> excelColumns,
                    DbFilter filter,
                    FilterOptions filterOption, 
                    CancellationToken cancellationToken = default(CancellationToken));
        Task ExportAsync(ISpreadSheetWriter wrapper,
                    ExcelExportDataSource source,
                    bool exportingToTemplateFile,
                    IProgressNotifier progress, 
                    CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IExporterV2
    {
        Task ExportAsync(ILinearExcelWriter writer,
                    ExcelExportDataSource source,
                    IProgressNotifier notifier,
                    CancellationToken cancellationToken = default(CancellationToken));
        /// <summary>
        /// Writes only the header rows of the source, apart from ExportAsync.
        /// </summary>
        void WriteHeader(ILinearExcelWriter writer, ExcelExportDataSource source);
    }
}
