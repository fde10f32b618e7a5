/*
 * Holds a whole query result in a DataTable and exposes it through a forward-only cursor. The
 * factory methods either load the table from an open DbDataReader (synchronously or on a
 * thread-pool thread) or create a failed result carrying a DbException. Empty creates a failed
 * result with neither a table nor an error. All field getters read the row at currentRowPosition
 * and the enumerator advances that same position. EOF compares the position with RowCount, so a
 * result without a table reports zero rows and EOF from the start.
 */
using Infrastructure.Data;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data.SqlProxy
{
    /// <summary>
    /// Legacy implementation of DataTable proxied ISqlResult/ISqlEnumerableResult
    /// </summary>
    internal class ProxyQueryResultLegacy : ISqlEnumerableResult
    {
        public static ISqlEnumerableResult Empty => new ProxyQueryResultLegacy();

        public int RowCount => Table?.Rows?.Count ?? 0;

        public bool EOF => RowCount == currentRowPosition;

        public bool Success { get; }

        public DbException Error { get; }

        /// <summary>
        /// Resulting table from query, null for error
        /// </summary>
        private DataTable Table { get; }

        /// <summary>
        /// This position is shared by the getters, the enumerator and Skip. Nothing moves it back,
        /// so a result can be walked only once.
        /// </summary>
        private int currentRowPosition = 0;

        private ProxyQueryResultLegacy()
        {
            Success = false;
        }


        private ProxyQueryResultLegacy(DbException error)
        {
            Success = false;
            Error = error;
        }

        private ProxyQueryResultLegacy(DataTable table)
        {
            Table = table;
            Success = true;
        }

        public static ProxyQueryResultLegacy FromReader(DbDataReader reader)
        {
            // When loading a row raises a DataException and the row holds a DBNull value, setting
            // Continue tells Load to go on instead of throwing. Every other load error still
            // propagates.
            void AllowDbNullFillErrorHandler(object sender, FillErrorEventArgs e)
            {
                if (e.Errors is DataException &&  
                    e.Values.OfType<System.DBNull>().Any()) 
                {   
                    e.Continue = true;
                } 
            }
            
            var resultDataTable = new DataTable();
            resultDataTable.Load(reader, LoadOption.PreserveChanges, AllowDbNullFillErrorHandler);

            return new ProxyQueryResultLegacy(resultDataTable);
        }

        public static async Task<ProxyQueryResultLegacy> FromReaderAsync(DbDataReader reader, CancellationToken cancellationToken = default)
        {
            void AllowDbNullFillErrorHandler(object sender, FillErrorEventArgs e)
            {
                if (e.Errors is DataException &&
                    e.Values.OfType<System.DBNull>().Any())
                {
                    e.Continue = true;
                }
            }

            // Wrap execution in task as it seems the Table Load blocks thread, when dealing with big datasets
            var resultDataTable = new DataTable();
            // The token only prevents the load from starting; once Load is running it is not
            // cancelled.
            await Task.Run(() =>
            {
                resultDataTable.Load(reader, LoadOption.PreserveChanges, AllowDbNullFillErrorHandler);
            }, cancellationToken);

            return new ProxyQueryResultLegacy(resultDataTable);
        }

        public static ISqlEnumerableResult FromError(DbException error)
        {
            return new ProxyQueryResultLegacy(error);
        }

        /// <summary>
        /// Error and empty results have no table, so there is nothing to dispose for them.
        /// </summary>
        public void Dispose()
        {
            Table?.Dispose();
        }
        
        public byte[] FieldGetBinaryByName(string name)
        {
            return DBUtil.ToBinary(FieldGetObjectByName(name));
        }

        public bool FieldGetBoolByName(string name)
        {
            return DBUtil.ToBool(FieldGetObjectByName(name));
        }

        public System.DateTime FieldGetDateTimeByName(string name)
        {
            return DBUtil.ToDateTime(FieldGetObjectByName(name));
        }
        
        public double FieldGetDoubleByName(string name)
        {
            return DBUtil.ToDouble(FieldGetObjectByName(name));
        }
        
        public int FieldGetInt(int colIndex)
        {
            return DBUtil.ToInt(FieldGetObject(colIndex));
        }
        
        public int FieldGetIntByName(string name)
        {
            return DBUtil.ToInt(FieldGetObjectByName(name));
        }
        
        public object FieldGetObject(int colIndex)
        {
            if (EOF)
            {
                throw new System.InvalidOperationException("DataTable has no more rows");
            }
            // Column indexes are 1-based, so FieldGetInt(1) reads column 0 of the current row. On
            // an error result EOF is already true, so the exception above is thrown before the
            // missing table is touched.
            return Table.Rows[currentRowPosition][colIndex - 1];
        }
        
        public object FieldGetObjectByName(string name)
        {
             if (EOF)
            {
                throw new System.InvalidOperationException("DataTable has no more rows");
            }
            return Table.Rows[currentRowPosition][name];
        }
        
        public string FieldGetStringByName(string name)
        {
            return DBUtil.FromDbString(FieldGetObjectByName(name));
        }

        /// <summary>
        /// Each yielded row advances the shared cursor, so enumeration consumes the result. After a
        /// full enumeration a second foreach yields nothing and the field getters throw.
        /// </summary>
        public IEnumerator<DataRow> GetEnumerator()
        {
            while (!EOF)
            {
                yield return Table.Rows[currentRowPosition];
                this.Skip(1);
            }
        }

        public void Skip(int rowsToSkip)
        {
            currentRowPosition += rowsToSkip;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
