// Stand-in for MvvmCross.ViewModels.IMvxApplication (MvvmCross 6.x).
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();

        Task Startup();
    }
}
