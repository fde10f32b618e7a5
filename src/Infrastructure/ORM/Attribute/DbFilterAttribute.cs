using System.Collections.Generic;
using Infrastructure.Data;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// One condition of a filter: the attribute compared with a value, by equality unless another
    /// operator (e.g. "ILIKE") is given. A null value with equality means IS NULL.
    /// </summary>
    public class DbFilterAttribute
    {
        public DbFilterAttribute(DbAttributeDefinition definition, object value)
            : this(definition, "=", value)
        {
        }

        public DbFilterAttribute(DbAttributeDefinition definition, string sqlOperator, object value)
        {
            Definition = definition;
            Operator = sqlOperator;
            Value = value;
        }

        public DbAttributeDefinition Definition { get; }

        public string Operator { get; }

        public object Value { get; }

        /// <summary>
        /// The condition's SQL; its parameter, if any, is added to <paramref name="parameters"/>.
        /// </summary>
        public string ToSql(IDictionary<string, object> parameters)
        {
            if (Value == null)
            {
                if (Operator == "=")
                    return Definition.SelectAttrib + " IS NULL";
                if (Operator == "<>" || Operator == "!=")
                    return Definition.SelectAttrib + " IS NOT NULL";
            }

            var parameter = ParameterUtils.GetSqlParameter(Value, Definition);
            parameters[parameter.Key] = parameter.Value;
            return $"{Definition.SelectAttrib} {Operator} :{parameter.Key}";
        }
    }
}
