using System;
using System.Linq;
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
        /// The value at a dotted path of public properties (e.g. a list column's binding path
        /// "Level.Name"); null where a step is missing or gives null.
        /// </summary>
        public static object GetPropertyValueByPath(object source, string path)
        {
            return GetPropertyValueByPath(source, path, BindingFlags.Public);
        }

        /// <summary>
        /// Calls the public instance method of the object with the arguments and gives its result.
        /// </summary>
        public static T InvokeMethod<T>(object source, string methodName, object[] parameters)
        {
            var arguments = parameters ?? Array.Empty<object>();
            var method = source.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .First(m => m.Name == methodName && m.GetParameters().Length == arguments.Length);
            return (T)method.Invoke(source, arguments);
        }

        /// <summary>
        /// The value at a dotted property path (e.g. "BatchCommand.FinalCommandText"), reading
        /// non-public properties too; null where a step is missing or gives null.
        /// </summary>
        public static object GetPropertyValueByPathInternal(object source, string path)
        {
            return GetPropertyValueByPath(source, path, BindingFlags.Public | BindingFlags.NonPublic);
        }

        private static object GetPropertyValueByPath(object source, string path, BindingFlags visibility)
        {
            var value = source;
            foreach (var name in (path ?? string.Empty).Split('.'))
            {
                if (value == null)
                    return null;

                var property = FindProperty(value.GetType(), name, visibility);
                if (property == null)
                    return null;

                value = property.GetValue(value);
            }

            return value;
        }

        /// <summary>
        /// The most derived declaration of the property, so one that hides a base class's
        /// property of the same name is no ambiguity.
        /// </summary>
        private static PropertyInfo FindProperty(Type type, string name, BindingFlags visibility)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                var property = current
                    .GetProperties(BindingFlags.Instance | visibility | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                if (property != null)
                    return property;
            }

            return null;
        }
    }
}
