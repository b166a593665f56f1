// Stand-in for MvvmCross.IoC.MvxPropertyInjector (MvvmCross 6.x): sets a target's public writable interface-typed
// properties that the IoC container can resolve.
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public class MvxPropertyInjector
    {
    }
}
