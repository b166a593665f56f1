// Stand-in helper for the MvvmLight Android helpers: builds a handler of any event delegate type that runs an action.
using System;
using System.Linq;
using System.Linq.Expressions;

namespace GalaSoft.MvvmLight.Helpers
{
    internal static class EventCommandHelper
    {
        public static Delegate CreateHandler(Type eventHandlerType, Action action)
        {
            var parameters = eventHandlerType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name))
                .ToArray();
            var body = Expression.Invoke(Expression.Constant(action));
            return Expression.Lambda(eventHandlerType, body, parameters).Compile();
        }
    }
}
