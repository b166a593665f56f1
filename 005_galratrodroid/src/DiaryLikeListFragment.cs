/*
 * Renders the user list of one like tab and each row in it. DiaryLikeListFragment takes the
 * activity's TabKey and LikeUserList references when it is attached. In OnCreateView it maps its
 * POSITION argument to a tab key and hands that tab's users to a DiaryLikeListAdapter. The adapter
 * binds each row's emotion icon from its own drawable table. It binds the avatar and name from the
 * app core's related users, and falls back to the current user's own data.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using galratro.application.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace galratro.droid
{
    using UserWithLikeEmotions = DiaryLikeEmotionsViewModel.UserWithLikeEmotion;

    public class DiaryLikeListFragment : Android.Support.V4.App.Fragment
    {
        View view;
        RecyclerView rvLikeList;
        Android.Content.Context context;
        DiaryLikeListAdapter listAdapter;
        List<string> tabKey;
        Dictionary<string, List<UserWithLikeEmotions>> userList;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Android.Content.Context context)
        {
            base.OnAttach(context);
            this.context = context;
            // The host must be DiaryLikeListActivity; any other context makes the as-cast null,
            // and this line then throws NullReferenceException. These fields hold references to
            // the activity's own collections, not copies.
            tabKey = (context as DiaryLikeListActivity).TabKey;
            userList = (context as DiaryLikeListActivity).LikeUserList;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                 Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.layout_diaryLike_list, container, false);
            rvLikeList = view.FindViewById<RecyclerView>(Resource.Id.rv_like_list);
            // POSITION is set by DiaryLikePagerAdapter.GetItem and indexes TabKey, so position 0
            // gives "ALL".
            int position = Arguments.GetInt("POSITION");
            string tab = tabKey[position];
            // Filtering by key yields at most one entry, and SelectMany flattens its list into a
            // new List. The adapter therefore never holds the activity's list instance itself.
            listAdapter = new DiaryLikeListAdapter(userList.Where(x => x.Key.Equals(tab)).SelectMany(y => y.Value).ToList<UserWithLikeEmotions>());

            rvLikeList.SetLayoutManager(new LinearLayoutManager(this.context));
            rvLikeList.SetAdapter(listAdapter);
            return view;
        }
    }

    public class DiaryLikeListAdapter : RecyclerView.Adapter
    {
        private class DiaryLikeListViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public ImageView ImgAvatar { get; set; }
            public TextView TxtName { get; set; }
            public ImageView ImgEmotion {get; set;}


            public DiaryLikeListViewHolder(View itemView) : base(itemView)
            {
                ImgAvatar = itemView.FindViewById<ImageView>(Resource.Id.imgAvatar);
                TxtName = itemView.FindViewById<TextView>(Resource.Id.txtName);
                ImgEmotion = itemView.FindViewById<ImageView>(Resource.Id.imgEmotion);
            }
        }

        List<application.ViewModels.DiaryLikeEmotionsViewModel.UserWithLikeEmotion> likeList;
        /// <summary>
        /// Emotion names, matching the keys of likeDrawables.
        /// </summary>
        public IList<string> likeEmotions = new List<string>()
        {
             "HAPPY",
             "HAPPINESS",
             "SURPRISED",
             "ANGRY",
             "SAD",
        };
        /// <summary>
        /// Maps an emotion name to its small icon resource; the activity also reads this table for
        /// its tab icons.
        /// </summary>
        public IDictionary<string, int> likeDrawables = new Dictionary<string, int>()
        {
            {"HAPPY",Resource.Drawable.like_small_happy},
            {"HAPPINESS",Resource.Drawable.like_small_happiness},
            {"SURPRISED",Resource.Drawable.like_small_surprised},
            {"ANGRY",Resource.Drawable.like_small_angry},
            {"SAD",Resource.Drawable.like_small_sad}
        };

        public DiaryLikeListAdapter(List<application.ViewModels.DiaryLikeEmotionsViewModel.UserWithLikeEmotion> _likeList)
        {
            likeList = _likeList;
        }

        public override int ItemCount => likeList.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var likeInfo = likeList[position];
            DiaryLikeListViewHolder diaryLikeListHolder = holder as DiaryLikeListViewHolder;
            // An emotion with no drawable shows no icon, for example "NONE" entries that appear
            // in the ALL tab.
            var emotionDrawable = likeDrawables.Where(x => x.Key.Equals(likeInfo.EmotionType)).FirstOrDefault();
            // On a miss, FirstOrDefault returns a default KeyValuePair whose Key is null, which is
            // what this tests. Clearing the image on a miss matters because a recycled holder
            // would otherwise keep the previous row's icon.
            if (emotionDrawable.Key != null)
                diaryLikeListHolder.ImgEmotion.SetImageResource(emotionDrawable.Value);
            else
                diaryLikeListHolder.ImgEmotion.SetImageDrawable(null);

            // Matches the liking user by Hid against the app core's RelatedUsers list.
            var relatedUser = ApplicationCore.instance.RelatedUsers.Where(x => x.Hid.Equals(likeInfo.RelatedUser.Hid)).FirstOrDefault();
            if (relatedUser != null)
            {
                new ImageDownloader(diaryLikeListHolder.ImgAvatar).Execute(relatedUser.AvatarURL);
                // Related users show the profile's "name", while the current-user branch below
                // shows "nickname".
                diaryLikeListHolder.TxtName.Text = relatedUser.Profile["name"];

            }
            else
            { 
                // A user that is not in RelatedUsers is filled in only if it is the signed-in
                // user; otherwise the avatar and name are not set here.
                if(likeInfo.RelatedUser.Hid == ApplicationCore.instance.CurrentUser.Hid)
                {
                    new ImageDownloader(diaryLikeListHolder.ImgAvatar).Execute(ApplicationCore.instance.CurrentUser.AvatarURL);
                    diaryLikeListHolder.TxtName.Text = ApplicationCore.instance.CurrentUser.Profile["nickname"];

                }
            }
            



        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView adds the item view to parent itself.
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_emotion_list_item, parent, false);

            return new DiaryLikeListViewHolder(view);
        }


    }
}
