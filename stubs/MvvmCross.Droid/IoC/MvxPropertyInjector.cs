// Stand-in for MvvmCross.IoC.MvxPropertyInjector (MvvmCross 6.x): sets a target's public writable interface-typed
// properties that the IoC container can resolve.
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public class MvxPropertyInjector
    {
        public virtual void Inject(object target)
        {
            foreach (var property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(p => p.CanWrite && p.PropertyType.IsInterface))
            {
                if (Mvx.IoCProvider.TryResolve(property.PropertyType, out var value))
                    property.SetValue(target, value);
            }
        }
    }
}
