using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Frontend.WPF.Framework.Values;

public static class PropertyChangedExtensions
{
    /// <summary>
    /// Raises the event for the property the expression names, with the object that expression
    /// reads it from (e.g. <c>() => Value</c> inside a class: that instance) as sender.
    /// </summary>
    public static void Notify<T>(this PropertyChangedEventHandler handler, Expression<Func<T>> property)
    {
        var member = (MemberExpression)(property.Body is UnaryExpression unary ? unary.Operand : property.Body);
        var sender = member.Expression is ConstantExpression constant ? constant.Value : null;
        handler?.Invoke(sender, new PropertyChangedEventArgs(member.Member.Name));
    }
}
