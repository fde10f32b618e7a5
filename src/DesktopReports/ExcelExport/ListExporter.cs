/*
 * Exports grid list contents to a spreadsheet through the spreadsheet wrapper in two ways. From
 * the database, an entity-specific exporter writes the filtered rows for the attribute columns.
 * From objects in memory, values are read by reflection into a two-dimensional array and written
 * with a header and per-column format codes. Both paths drop excluded and image columns, order the
 * rest by current position, and refuse more than 1600 columns. ExportToExcel writes the title
 * block, header and data, shows the sheet, and reports wrapper errors to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.GridListView;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.Lists;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Infrastructure.Helpers;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property;
using Integration.Office;
using Integration.Office.ExcelExport;
using Integration.Office.ExcelExport.ExcelColumns;
using Language = Languages.Language;

namespace Desktop.Reports.ExcelExport
{
    public class ListExporter : IListExporter
    {
        private readonly IItemPropertyMapperAttributeDescriptorBuilderFactory descriptorBuilderFactory;
        private readonly IMessageBoxService messageBoxService;
        /// <summary>
        /// Lazy, so the error presenter is resolved only when an error must be shown.
        /// </summary>
        private readonly Lazy<IErrorPresenter> errorPresenter;
        /// <summary>
        /// A delegate is called on each export to get the wrapper; the module binds that wrapper in
        /// singleton scope.
        /// </summary>
        private readonly Func<ICurrentSpreadSheetWrapper> spreadsheetWrapper;

        public ListExporter(
            IItemPropertyMapperAttributeDescriptorBuilderFactory descriptorBuilderFactory,
            IMessageBoxService messageBoxService,
            Lazy<IErrorPresenter> errorPresenter,
            Func<ICurrentSpreadSheetWrapper> spreadsheetWrapper)
        {
            this.descriptorBuilderFactory = descriptorBuilderFactory;
            this.messageBoxService = messageBoxService;
            this.errorPresenter = errorPresenter;
            this.spreadsheetWrapper = spreadsheetWrapper;
        }

        public void ExportToExcelFromDatabase(
            string title,
            Type entity,
            GridListViewColumnDefinitionCollection columnDefinitions,
            DbFilter listFilter,
            FilterOptions filterOption)
        {
            // The wait cursor stays on until the using block ends, including on early return or
            // exception.
            using (new WaitCursor())
            {
                // OrderBy is used to ensure columns appear in the excel file in the same order as in Galtenix
                var columnDefinition = columnDefinitions.Where(d => d.IsIncluded && d.DataFormat != ListViewColumnDataFormat.Image && d.DataFormat != ListViewColumnDataFormat.ImageId)
                    .OrderBy(d => d.CurrentPosition).ToArray();

                // Over the limit, the user is informed and nothing is started in Excel.
                if (columnDefinition.Length > 1600)
                {
                    messageBoxService.Inform(Language.GetLang("LANG_TO_MANY_COLUMNS", 1600), Language.GetLang("LANG_INFORMATION"));
                    return;
                }

                // Only attribute-backed definitions go into a database export; any other included
                // column is left out on this path.
                var attributeDefinitions = columnDefinition.OfType<AttributeGridListViewColumnDefinition>().Select(c => c.AttributeDefinition).ToList();

                // The spreadsheet object is disposed when the block ends, whether the export
                // succeeded or failed.
                using (var spreadSheet = spreadsheetWrapper().GetCurrent())
                {
                    try
                    {
                        spreadSheet.StartExcel();
                        var exporter = ExcelExportFactory.Create(entity);

                        var columns = attributeDefinitions.Select(a =>
                        {
                            // A descriptor builder is created per attribute; attributes with no
                            // descriptor give null and are removed by the following filter.
                            var attributeDescriptor = descriptorBuilderFactory.Create(entity).GetAttributeDescriptorForAttributeDefinition(a);
                            return attributeDescriptor == null ? null : new ExcelColumn(attributeDescriptor);
                        }).Where(с => с != null).ToList();

                        // The exporter queries with the list filter and writes through the
                        // spreadsheet's writer; Excel is shown only after this returns.
                        exporter.Export(spreadSheet.Writer, title, columns, listFilter, filterOption);
                        spreadSheet.ShowExcel();
                    }
                    catch (ExcelWrapperException ex)
                    {
                        var message = ex.Message;
                        string detailedMessage = null;
                        if (ex.InnerException != null)
                        {
                            detailedMessage = ex.InnerException.Message;
                        }

                        errorPresenter.Value.PresentError(Language.GetLang("LANG_ERROR"), message, detailedMessage);
                    }
                    catch (TooManyJoinsException)
                    {
                        // A query needing too many joins gets a fixed localized message with no
                        // detail.
                        errorPresenter.Value.PresentError(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_TOO_MANY_JOINS"), string.Empty);
                    }
                }
            }
        }

        public void ExportToExcelFromList(
            string title,
            GridListViewColumnDefinitionCollection columnDefinitions,
            IList<object> objects)
        {
            using (new WaitCursor())
            {
                // OrderBy is used to ensure columns appear in the excel file in the same order as in Galtenix
                var columnDefinition = columnDefinitions.Where(d => d.IsIncluded && d.DataFormat != ListViewColumnDataFormat.Image && d.DataFormat != ListViewColumnDataFormat.ImageId)
                    .OrderBy(d => d.CurrentPosition).ToArray();

                if (columnDefinition.Length > 1600)
                {
                    messageBoxService.Inform(Language.GetLang("LANG_TO_MANY_COLUMNS", 1600), Language.GetLang("LANG_INFORMATION"));
                    return;
                }

                // One row per object and one column per kept definition, so 3 objects and 5
                // columns give a [3,5] array; the header is a single row of the same width.
                var values = new object[objects.Count, columnDefinition.Length];
                var header = new string[1, columnDefinition.Count()];
                var formats = new string[columnDefinition.Count()];

                var j = 0;
                foreach (var def in columnDefinition)
                {
                    header[0, j] = def.Label;
                    // Each data format maps to a short code that is passed to FormatColumns, in
                    // the same column order as the header.
                    switch (def.DataFormat)
                    {
                        case ListViewColumnDataFormat.Currency:
                            formats[j] = "C";
                            break;
                        case ListViewColumnDataFormat.Integer:
                            formats[j] = "I";
                            break;
                        case ListViewColumnDataFormat.Number:
                            formats[j] = "N";
                            break;
                        case ListViewColumnDataFormat.Locale:
                            formats[j] = "L";
                            break;
                        case ListViewColumnDataFormat.Date:
                            formats[j] = "D";
                            break;
                        case ListViewColumnDataFormat.DateTime:
                            formats[j] = "DT";
                            break;
                        case ListViewColumnDataFormat.Color:
                        case ListViewColumnDataFormat.Symbol:
                            formats[j] = "Color";
                            break;
                        case ListViewColumnDataFormat.Image:
                        case ListViewColumnDataFormat.ImageId:
                            formats[j] = "Image";
                            break;
                        case ListViewColumnDataFormat.ColoredSquare:
                            formats[j] = "c";
                            break;
                        case ListViewColumnDataFormat.Price:
                            formats[j] = "Price";
                            break;
                        default:
                            // A format with no case aborts the export before Excel is started.
                            throw new InvalidOperationException($"Unknown ListViewColumnDataFormat value {def.DataFormat}");
                    }

                    j++;
                }

                // Rows follow the enumeration order of the list; k restarts at 0 for each object
                // so cells line up with the header.
                var i = 0;
                foreach (var obj in objects)
                {
                    var k = 0;
                    foreach (var def in columnDefinition)
                    {
                        values[i, k++] = GetData(obj, def);
                    }

                    i++;
                }

                ExportToExcel(header, values, title, formats);
            }
        }

        public bool ExportToExcel(string[,] header, object[,] values, string title, string[] formats = null)
        {
            // Shared by the in-memory path; it returns true only when the data was written and
            // Excel was shown.
            using (var spreadSheet = spreadsheetWrapper().GetCurrent())
            {
                try
                {
                    spreadSheet.StartExcel();
                }
                catch (ExcelWrapperException ex)
                {
                    // A failure to start Excel uses a plain message box and returns false before
                    // anything is written.
                    MessageBox.Show(ex.Message, Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                try
                {
                    // A null title is written as empty text.
                    title = title ?? string.Empty;

                    var x = 2;
                    var y = 24;
                    // The title, the generator label and the timestamp go to fixed positions
                    // before the header; the title call passes true while the others do not.
                    spreadSheet.Writer.FillText(title, x, y, true);

                    x = 3;
                    y = 14;
                    spreadSheet.Writer.FillText(Language.GetLang("LANG_GENERATED_BY_GALTENIX"), x, y);

                    x = 4;
                    // Invariant culture keeps the timestamp format independent of the user's
                    // locale.
                    spreadSheet.Writer.FillText(DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture), x, y);

                    // The value FillHeader returns is the starting offset passed to both
                    // FormatColumns and FillData, keeping formats and data aligned under the
                    // header.
                    var keptHeight = spreadSheet.Writer.FillHeader(header, true, true, true, 20);

                    if (formats != null)
                    {
                        // GetUpperBound(0) + 1 is the row count: 3 rows give 2 + 1 = 3, and an
                        // empty list gives -1 + 1 = 0.
                        spreadSheet.Writer.FormatColumns(formats, keptHeight, 1, values.GetUpperBound(0) + 1);
                    }
                    
                    spreadSheet.Writer.FillData(values, keptHeight);
                    spreadSheet.ShowExcel();
                    return true;
                }
                catch (ExcelWrapperException ex)
                {
                    var message = ex.Message;
                    // Unlike the database path, the inner message is appended to the main text
                    // after a blank line instead of being passed as detail.
                    if (ex.InnerException != null)
                    {
                        message += "\n\n" + ex.InnerException.Message;
                    }

                    errorPresenter.Value.PresentError(Language.GetLang("LANG_ERROR"), message, string.Empty);

                    return false;
                }
            }
        }

        private object GetData(object obj, IGridListViewColumnDefinition colDef)
        {
            // When a method name is set, the cell value comes from invoking that method, with its
            // parameter, on the object or on the object found at ObjectPath.
            if (!string.IsNullOrEmpty(colDef.MethodName))
            {
                var propObj = colDef.HasObjectPath ? ReflectionHelper.GetPropertyValueByPath(obj, colDef.ObjectPath) : obj;
                // A null along the object path gives an empty cell instead of calling the method.
                if (propObj == null)
                    return null;

                return ReflectionHelper.InvokeMethod<object>(propObj, colDef.MethodName, colDef.MethodParameter);
            }
            // Without a method name, the value is read by following BindingPath on the row object.
            return ReflectionHelper.GetPropertyValueByPath(obj, colDef.BindingPath);
        }
    }
}
