/*
 * Lists messages and lets the user swipe a row left to remove it. OnCreateView finds the recycler
 * view and attaches an ItemTouchHelper whose SwipeCallback receives this fragment as the
 * ISwipeableView. SwipeEnabled and RemoveLabel read the view model, and RemoveItem maps a swiped
 * position back to a notification and awaits RemoveMessage.
 */
using System.Linq;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Android.Runtime;
using Android.Views;
using Express.Droid.Callbacks;
using Express.Droid.Fragments;
using Express.ViewModels;
using Android.App;

namespace Express.Droid.Views
{
    [Register("express.droid.views.MessagesView")]
    [Activity(Label = nameof(MessagesView))]
    public class MessagesView : BaseFragment<MessagesViewModel>, ISwipeableView
    {
        MvxRecyclerView _recyclerView;
        const int _marginBottom = 30;
        View _view;

        protected override int FragmentId => Resource.Layout.messages_view;
        public bool SwipeEnabled => ViewModel.SwipeToDeleteEnabled;
        public string RemoveLabel => ViewModel.GetTranslation("Remove");

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            _recyclerView = _view.FindViewById<MvxRecyclerView>(Resource.Id.menuItemsRecyclerView);

            SetUpItemTouchHelper();

            return _view;
        }

        private void SetUpItemTouchHelper()
        {
            // The zero means no drag directions; ItemTouchHelper.Left allows only left swipes.
            var itemTouchHelperCallback =
                new SwipeCallback(0, ItemTouchHelper.Left, _recyclerView, this);

            new ItemTouchHelper(itemTouchHelperCallback)
                .AttachToRecyclerView(_recyclerView);
        }

        /// <summary>
        /// async void, so the awaited removal is not awaited by the caller. An out-of-range
        /// position, for example 5 with three notifications, gives null from ElementAtOrDefault,
        /// and nothing is removed.
        /// </summary>
        public async void RemoveItem(int position)
        {
            var message =
                ViewModel.Notifications.ElementAtOrDefault(position);

            if (message != null)
            {
                await ViewModel
                    .RemoveMessage(message);
            }
        }
    }
}
