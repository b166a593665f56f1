// Stand-in for MvvmCross v3 Cirrious.CrossCore.IoC.MvxPropertyInjector (named only by the linker-include file).
namespace Cirrious.CrossCore.IoC
{
    public class MvxPropertyInjector
    {
    }
}
