using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Desktop.Common.DisplayProperties
{
    /// <summary>
    /// The binding path a display-member expression names (<c>x =&gt; x.Level.Name</c> gives
    /// "Level.Name").
    /// </summary>
    internal static class MemberPath
    {
        public static string Of<TSource, TResult>(Expression<Func<TSource, TResult>> expression)
        {
            var names = new List<string>();
            var body = expression?.Body;
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;

            while (body is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                body = member.Expression;
            }

            return string.Join(".", names);
        }
    }
}
