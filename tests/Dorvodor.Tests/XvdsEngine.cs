using System;
using System.Collections.Generic;
using System.Reflection;
using Dorvodor.Xvds;

namespace Dorvodor.Tests
{
    /// <summary>
    /// The native XVDS engine as the tests see it: an IXvdsApi whose calls are answered by the
    /// handlers a test sets by WI_ name (out and ref arguments are written into the argument
    /// array). A call without a handler succeeds (0) and leaves its outputs at their defaults.
    /// </summary>
    public class XvdsEngine : DispatchProxy
    {
        public Dictionary<string, Func<object[], short>> Handlers { get; } = new Dictionary<string, Func<object[], short>>();

        public List<string> Calls { get; } = new List<string>();

        public static IXvdsApi Create(out XvdsEngine engine)
        {
            var api = DispatchProxy.Create<IXvdsApi, XvdsEngine>();
            engine = (XvdsEngine)(object)api;
            return api;
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            lock (Calls)
            {
                Calls.Add(targetMethod.Name);
            }

            var parameters = targetMethod.GetParameters();
            for (var i = 0; i < parameters.Length; i++)
            {
                var type = parameters[i].ParameterType;
                if (type.IsByRef && args[i] == null && type.GetElementType().IsValueType)
                {
                    args[i] = Activator.CreateInstance(type.GetElementType());
                }
            }

            Func<object[], short> handler;
            return Handlers.TryGetValue(targetMethod.Name, out handler) ? handler(args) : (short)0;
        }
    }
}
