using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Infrastructure
{
    /// <summary>
    /// Reads the property that a lambda such as <c>x =&gt; x.Name</c> names; used by the ORM's
    /// fluent mappers to bind attributes to properties.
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
    }
}
