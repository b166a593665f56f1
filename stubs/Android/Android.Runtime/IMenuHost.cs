// Stand-in machinery: a view that carries a menu the host can pick from (navigation views, toolbars, bottom bars).
namespace Android.Runtime
{
    public interface IMenuHost
    {
        Android.Views.MenuImpl HostMenu { get; }
        bool SelectHostMenuItem(Android.Views.IMenuItem item);
    }
}
