/*
 * Binds diary messages to an Android list view, choosing a right-side row layout when a message's
 * sender equals the current user's Hid and a left-side layout otherwise. GetView inflates a layout
 * only when no recycled view is passed in, then starts an avatar download and sets the message
 * body. Once the text is set, each URLSpan in it is swapped for a subclass whose click opens the
 * link through AndroidLinkHelper.
 */
using System.Collections.Generic;
using galratro.application;
using Android.App;
using Android.Views;
using galratro.domain;
using Android.Widget;
using Android.Text;
using Android.Text.Style;

namespace galratro.droid {
    public class DiaryMessageAdapter : BaseAdapter<DiaryMessage> {
        Activity activity;
        IList<DiaryMessage> messages;
        AppCore core;

        const int SelfMessageView = 0;
        const int FamilyMessageView = 1;

        ImageView imgAvatar;
        TextView txtMessage;

        public DiaryMessageAdapter(Activity _activity, IList<DiaryMessage> _messages, AppCore _core) {
            activity = _activity;
            messages = _messages;
            core = _core;
        }

        public override int Count {
            get {
                // A null list gives zero rows, but the indexer and GetView still expect a non-null
                // list.
                return messages == null ? 0 : messages.Count;
            }
        }

        public override DiaryMessage this[int position] {
            get {
                return messages[position];
            }
        }

        public override long GetItemId(int position) {
            return position;
        }

        public override int GetItemViewType(int position) {
            // The result is used by the list view to pick a recycle pool, so it must stay within 0
            // to ViewTypeCount minus one.
            if (messages[position].from == core.CurrentUser.Hid) {
                return SelfMessageView;
            } else {
                return FamilyMessageView;
            }
        }

        public override int ViewTypeCount {
            get {
                // Must match the number of values GetItemViewType can return. The list view keeps
                // one recycle pool per type, so a reused convertView already has the matching left
                // or right layout.
                return 2;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent) {
            var message = messages[position];

            if (convertView == null) {
                switch (GetItemViewType(position)) {
                    case SelfMessageView:
                        convertView = activity.LayoutInflater.Inflate(Resource.Layout.diary_message_item_right, null);
                        break;

                    case FamilyMessageView:
                        convertView = activity.LayoutInflater.Inflate(Resource.Layout.diary_message_item_left, null);
                        break;

                    // GetItemViewType returns only 0 or 1, so this branch repeats the left layout
                    // as a fallback.
                    default:
                        convertView = activity.LayoutInflater.Inflate(Resource.Layout.diary_message_item_left, null);
                        break;
                }
            }

            // These fields are overwritten on every call, so they only ever hold the views of the
            // row bound last.
            imgAvatar = convertView.FindViewById<ImageView>(Resource.Id.imgAvatar);
            txtMessage = convertView.FindViewById<TextView>(Resource.Id.txtMessage);

            // A new download starts on each bind, including when a recycled row is rebound.
            new ImageDownloader(imgAvatar).Execute(message.fromAvatar);
            txtMessage.Text = message.body;
            fixTextView(txtMessage);

            return convertView;
        }

        void fixTextView(TextView txt)
        {
            // The exact type is compared, so only a SpannableString is rewritten. Other text types
            // are left with their original spans.
            if (txt.TextFormatted.GetType() != typeof(SpannableString))
            {
                return;
            }

            var s = (SpannableString)txt.TextFormatted;

            // Each span is removed and a replacement is set over the same start and end offsets,
            // so the linked text range does not change.
            foreach (var span in s.GetSpans(0, s.Length(), Java.Lang.Class.FromType(typeof(URLSpan))))
            {
                var start = s.GetSpanStart(span);
                var end = s.GetSpanEnd(span);
                s.RemoveSpan(span);
                s.SetSpan(new DefensiveURLSpan(((URLSpan)span).URL, activity), start, end, 0);
            }
        }

        class DefensiveURLSpan : URLSpan
        {
            string _mTargetURL;
            Activity _activity;

            public DefensiveURLSpan(string _url, Activity activity) : base(_url) {
                _mTargetURL = _url;
                _activity = activity;
            }

            /// <summary>
            /// Overriding OnClick without calling the base sends every tap on this span to
            /// AndroidLinkHelper.
            /// </summary>
            public override void OnClick(View widget)
            {
                new AndroidLinkHelper(_activity).open(_mTargetURL, null);
            }
        }
    }
}
