using System;
using System.Linq;
using System.Linq.Expressions;

namespace Infrastructure.Extensions
{
    public static class CallGenericExtensions
    {
        /// <summary>
        /// Calls the generic method the expression names on the target, with its type argument
        /// replaced by the type known only at run time: <c>this.CallGeneric(type, x =&gt; x.Load&lt;Item&gt;(list))</c>
        /// runs <c>Load&lt;type&gt;(list)</c>. The method may be non-public.
        /// </summary>
        public static void CallGeneric<T>(this T target, Type typeArgument, Expression<Action<T>> call)
        {
            if (!(call.Body is MethodCallExpression methodCall) || !methodCall.Method.IsGenericMethod)
                throw new ArgumentException("The expression must call a generic method.", nameof(call));

            var method = methodCall.Method.GetGenericMethodDefinition().MakeGenericMethod(typeArgument);
            var arguments = methodCall.Arguments
                .Select(argument => Expression.Lambda(argument, call.Parameters).Compile().DynamicInvoke(target))
                .ToArray();
            var instance = methodCall.Object == null ? null : Expression.Lambda(methodCall.Object, call.Parameters).Compile().DynamicInvoke(target);
            method.Invoke(instance, arguments);
        }
    }
}
