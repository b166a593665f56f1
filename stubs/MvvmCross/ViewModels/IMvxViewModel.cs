// Stand-in for MvvmCross.ViewModels.IMvxViewModel (MvvmCross 6.x): the view model lifecycle.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void ViewCreated();

        void ViewAppearing();

        void ViewAppeared();

        void ViewDisappearing();

        void ViewDisappeared();

        void ViewDestroy(bool viewFinishing = true);

        void Init(IMvxBundle parameters);

        void ReloadState(IMvxBundle state);

        void Start();

        void SaveState(IMvxBundle state);

        void Prepare();

        Task Initialize();

        /// <summary>
        /// A plain Task here; MvvmCross types InitializeTask as MvxNotifyTask.
        /// </summary>
        Task InitializeTask { get; set; }
    }
}
