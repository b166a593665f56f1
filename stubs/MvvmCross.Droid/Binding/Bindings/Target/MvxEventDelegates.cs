// Stand-in machinery (MvvmCross binding): builds a delegate of any event-handler type that calls an action.
using System;
using System.Linq;
using System.Linq.Expressions;

namespace MvvmCross.Binding.Bindings.Target
{
    public static class MvxEventDelegates
    {
        public static Delegate Create(Type handlerType, Action action)
        {
            var invoke = handlerType.GetMethod("Invoke");
            var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression body = Expression.Invoke(Expression.Constant(action));
            if (invoke.ReturnType != typeof(void))
                body = Expression.Block(body, Expression.Default(invoke.ReturnType));
            return Expression.Lambda(handlerType, body, parameters).Compile();
        }
    }
}
