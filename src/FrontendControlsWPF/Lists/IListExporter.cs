using System;
using System.Collections.Generic;
using Frontend.Controls.WPF.GridListView;
using Infrastructure.ORM;

namespace Frontend.Controls.WPF.Lists
{
    /// <summary>
    /// Sends a grid list's contents to a spreadsheet: read anew from the database with the list's
    /// filter, or from the objects the list holds.
    /// </summary>
    public interface IListExporter
    {
        void ExportToExcelFromDatabase(string title, Type entity, GridListViewColumnDefinitionCollection columnDefinitions, DbFilter listFilter, FilterOptions filterOption);

        void ExportToExcelFromList(string title, GridListViewColumnDefinitionCollection columnDefinitions, IList<object> objects);

        /// <summary>False when the spreadsheet cannot start or writing fails.</summary>
        bool ExportToExcel(string[,] header, object[,] values, string title, string[] formats = null);
    }
}
