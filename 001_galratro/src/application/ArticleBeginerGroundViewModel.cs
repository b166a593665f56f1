/*
 * Exposes a single categories call that forwards the category and result handler to the
 * application core.
 */
using String = System.String;

namespace galratro.application
{
    public class ArticleBeginerGroundViewModel : ViewModelBase
    {
        public ArticleBeginerGroundViewModel(AppCore core)
            : base(core)
        {
        }

        public void categories(String category, AppResultHandler handler)
        {
            ApplicationCore.categories(category, handler);
        }
    }

}
