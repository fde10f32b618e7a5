/*
 * Fills the shared proxy result properties from a JSON-deserialized DTO, using an empty sequence
 * when the DTO has no rows. GetAs is overridden to turn JSON arrays and Base64 strings into the
 * requested types before falling back to the base conversion.
 */
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Frontend.Infrastructure.Data.SqlProxy
{
    /// <summary>
    /// Legacy JSON implementation of SQL proxy responses
    /// </summary>
    internal class JsonSqlExecuteResultProxy : SqlExecuteResultProxy
    {

        public JsonSqlExecuteResultProxy(SqlExecuteResultDto jsonDto)
        {
            Columns = jsonDto.Columns;
            AffectedRows = jsonDto.AffectedRows;
            Result = jsonDto.Result;
            DbNull = jsonDto.DbNull;
            Error = jsonDto.Error;
            Rows = jsonDto.Rows ?? Enumerable.Empty<object[]>();
        }

        public override object GetAs(object original, Type objectType)
        {
            if (original is JArray jArray)
            {
                // Figure out the return type
                Type returnType = ResolveArrayType(jArray, objectType);
                return jArray.ToObject(returnType);
            }

            if (objectType == typeof(byte[]) && original is string s)
            {
                // For some reason Newtonsoft serializes byte[] as Base64
                return Convert.FromBase64String(s);
            }


            return base.GetAs(original, objectType);
        }
        
        private static Type ResolveArrayType(JArray jArray, Type objectType)
        {
            // A first element that is itself an array marks nested data. For int[,] the element
            // type int is not an array, so int[][] is returned; for int[][] the element int[] is
            // an array, so the type stays. An empty JArray has no first element and keeps
            // objectType.
            if (jArray.First is JArray)
            {
                // Two-dimensional array => convert to jagged array
                Type elementType = objectType.GetElementType();
                return elementType.IsArray ? objectType : elementType.MakeArrayType().MakeArrayType();
            }

            return objectType;
        }
    }
}
