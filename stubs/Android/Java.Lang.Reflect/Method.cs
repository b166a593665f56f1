// Stand-in for java.lang.reflect.Method: a method of a class (here a .NET method of the class's type), called by Invoke.
namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        readonly System.Reflection.MethodInfo method;

        public Method(System.Reflection.MethodInfo method) { this.method = method; }

        public string Name => method.Name;

        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            var values = new object[args?.Length ?? 0];
            var parameters = method.GetParameters();
            for (int i = 0; i < values.Length; i++)
                values[i] = i < parameters.Length && args[i] != null && parameters[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : args[i]?.ToObject();
            return Java.Lang.Object.FromObject(method.Invoke(method.IsStatic ? null : receiver, values));
        }
    }
}
