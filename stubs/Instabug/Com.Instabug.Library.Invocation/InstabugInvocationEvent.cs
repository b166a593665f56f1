// Stand-in for com.instabug.library.invocation.InstabugInvocationEvent.
namespace Com.Instabug.Library.Invocation
{
    /// <summary>
    /// Only None is defined here, whereas the SDK's enum has more events.
    /// </summary>
    public sealed class InstabugInvocationEvent : Java.Lang.Object
    {
        InstabugInvocationEvent(string name) { Name = name; }
        public string Name { get; }
        public static readonly InstabugInvocationEvent None = new InstabugInvocationEvent("NONE");
    }
}
