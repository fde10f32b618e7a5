using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// Reads the property that a lambda such as <c>x =&gt; x.Name</c> names; used by the ORM's
    /// fluent mappers to bind attributes to properties; and reads a value by property path.
    /// </summary>
    public static class ReflectionHelper
    {
        public static PropertyInfo GetPropertyInfo<TSource, TProperty>(Expression<Func<TSource, TProperty>> propertyLambda)
        {
            var body = propertyLambda.Body;

            // A value-type property read as object is wrapped in a conversion.
            if (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;

            if (!(body is MemberExpression member) || !(member.Member is PropertyInfo property))
                throw new ArgumentException($"Expression '{propertyLambda}' does not name a property.", nameof(propertyLambda));

            return property;
        }

        /// <summary>
        /// The value at a dotted property path (e.g. "BatchCommand.FinalCommandText"), reading
        /// non-public properties too; null where a step is missing or gives null.
        /// </summary>
        public static object GetPropertyValueByPathInternal(object source, string path)
        {
            var value = source;
            foreach (var name in (path ?? string.Empty).Split('.'))
            {
                if (value == null)
                    return null;

                var property = value.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (property == null || property.GetIndexParameters().Length > 0)
                    return null;

                value = property.GetValue(value);
            }

            return value;
        }
    }
}
