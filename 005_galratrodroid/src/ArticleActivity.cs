/*
 * Shows one article. OnCreate reads the article id, origin and view count from the launching
 * intent and asks ArticleContentViewModel for the article; once it arrives, updateView fills the
 * header, web content and banner on the UI thread. A single OnClick handler serves every button:
 * it changes the web view's font size, toggles the like state through the model, opens the share
 * menu or closes the screen. The share menu offers two paths. One starts ArticleShareOtherActivity
 * for a result, which OnActivityResult turns into a model.share call with the chosen users. The
 * other builds a system chooser of plain-text send targets. The loaded article field is shared
 * state, and the like and menu-share paths do nothing until it is set.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Webkit;
using galratro.application;
using galratro.domain;
using System.Collections.Generic;
using Newtonsoft.Json;
using Android.Graphics.Drawables;
using System.Linq;

namespace galratro.droid
{
	[Activity (Label = "ArticleActivity")]			
    public class ArticleActivity : ActivityBase
    {
        /// <summary>
        /// These are intent extra keys. ArticleListActivity sends ARTICLE_ID and ARTICLE_ORIGIN but
        /// not ARTICLE_VIEWS, so the view count reads as 0 for articles opened from that list.
        /// </summary>
        public const string ARTICLE_ID = "ArticleId";
        public const string ARTICLE_ORIGIN = "article_origin";
        public const string ARTICLE_VIEWS = "views";
        private ArticleContentViewModel model;
        /// <summary>
        /// Set only by the success callback of model.article and null until then, which is what the
        /// like and share handlers test before acting.
        /// </summary>
        private Article article;

        private TextView txtCategoryTitle;
        private TextView txtTitle;
        private TextView txtTime;
        private TextView txtAuthor;
        private TextView txtLike;
        private ImageView imgBanner;
        private WebView wbContent;
        private Button btnLargerFont;
        private Button btnSmallarFont;
        private Button btnShare;
        private ImageButton btnBack;
        private ImageButton btnLike;

        private string articleId;

        /// <summary>
        /// Passed to every model call (article, like, unlike, share) alongside the id, and also
        /// used in the fallback share link.
        /// </summary>
        private string articleOrigin;

        /// <summary>
        /// Shown in the subtitle line by updateView; it comes from the intent, not from the loaded
        /// article.
        /// </summary>
        private int views;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.activity_article);

            // The loading indicator stays up until the article request reports success or failure.
            this.showLoading();
            this.articleId = this.Intent.GetStringExtra(ARTICLE_ID);
            this.articleOrigin = this.Intent.GetStringExtra(ARTICLE_ORIGIN);
            this.views = this.Intent.GetIntExtra(ARTICLE_VIEWS, 0);
            this.model = new ArticleContentViewModel(ApplicationCore.instance);
            // Success posts updateView through RunOnUiThread because it touches views. Fail only
            // hides the loader and shows the exception message, leaving article null so the page
            // stays without content.
            this.model.article(this.articleId,this.articleOrigin, new AppResultHandler{
                Success = (result) =>
                {
                    this.article = (Article)result;
                    this.RunOnUiThread(()=>{
                        this.updateView();
                    });
                    this.hideLoading();
                },
                Fail = (ex)=>{
                    this.hideLoading();
                    this.showErrorMessage(ex.Message);
                }
            });

            this.txtCategoryTitle = FindViewById<TextView>(Resource.Id.txtCategoryTitle);
            this.txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
            this.txtAuthor = FindViewById<TextView>(Resource.Id.txtAuthor);
            this.txtTime = FindViewById<TextView>(Resource.Id.txtTime);
            this.txtLike = FindViewById<TextView>(Resource.Id.txtLike);
            this.txtLike.Text = ApplicationCore.instance.lang("Like");
            this.wbContent = FindViewById<WebView>(Resource.Id.wbContent);
            // The web view's starting default font size is taken from model.getUserAge(), and the
            // font buttons step from that value.
            wbContent.Settings.DefaultFontSize = this.model.getUserAge();
            this.wbContent.SetWebChromeClient(new WebChromeClient());
            this.wbContent.Settings.JavaScriptEnabled = true;
            // TextZoom is pinned at 100 percent, so only DefaultFontSize changes how large the
            // text appears.
            this.wbContent.Settings.TextZoom = 100;
            this.imgBanner = FindViewById<ImageView>(Resource.Id.imgBanner);
            this.btnLargerFont = FindViewById<Button>(Resource.Id.btnLargerFont);
            this.btnSmallarFont = FindViewById<Button>(Resource.Id.btnSmallarFont);
            this.btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            this.btnLike = FindViewById<ImageButton>(Resource.Id.btnLike);
            this.btnShare = FindViewById<Button>(Resource.Id.btnShare);

            this.btnLargerFont.Text = ApplicationCore.instance.lang("LargerFont");
            this.btnSmallarFont.Text = ApplicationCore.instance.lang("SmallarFont");
            this.btnShare.Text = ApplicationCore.instance.lang("Share");

            // All five buttons share OnClick, which tells them apart by comparing sender with each
            // button field.
            this.btnShare.Click += OnClick;
            this.btnLargerFont.Click += OnClick;
            this.btnSmallarFont.Click += OnClick;
            this.btnBack.Click += OnClick;
            this.btnLike.Click += OnClick;
        }

        /// <summary>
        /// The checks are separate ifs, but since sender is a single button, at most one branch
        /// matches.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            if(sender == this.btnLargerFont)
            {
                // Each press adds or removes 2: starting from 16, Larger gives 18 and Smaller then
                // returns to 16.
                this.wbContent.Settings.DefaultFontSize = wbContent.Settings.DefaultFontSize + 2;
            }

            if (sender == this.btnSmallarFont)
            {
                this.wbContent.Settings.DefaultFontSize = wbContent.Settings.DefaultFontSize - 2;
            }

            if (sender == this.btnShare)
            {
                this.showPopupMenu();
            }

            if (sender == this.btnBack)
            {
                this.Finish();
            }

            // Liking is ignored until the article has loaded. The current favorite flag picks like
            // or unlike, and the flag, icon and label flip only after the model reports success,
            // so a failed call leaves the screen unchanged.
            if(sender == this.btnLike && this.article != null)
            {
                if (!article.favorite)
                {
                    model.like(this.article.id, this.articleOrigin, new AppResultHandler{
                        Success = (result) => {
                            this.RunOnUiThread(()=>{
                                btnLike.SetBackgroundResource(Resource.Drawable.article_like_filled);
                                txtLike.Text = ApplicationCore.instance.lang("Liked");
                                article.favorite = true;
                            });
                        }, Fail = (ex)=>{
                            this.showErrorMessage(ex.Message);
                        }
                    });
                }
                else
                {
                    model.unlike(this.article.id, this.articleOrigin, new AppResultHandler
                    {
                        Success = (result) =>
                        {
                            this.RunOnUiThread(() =>
                            {
                                btnLike.SetBackgroundResource(Resource.Drawable.article_like);
                                txtLike.Text = ApplicationCore.instance.lang("Like");
                                article.favorite = false;
                            });
                        },
                        Fail = (ex) =>
                        {
                            this.showErrorMessage(ex.Message);
                        }
                    });
                }
            }
        }

        private void updateView()
        {
            // Runs on the UI thread after the article loads and relies on article being set.
            this.txtCategoryTitle.Text = this.article.sub_type;
            this.txtTitle.Text = this.article.title;
            // Author and source are joined by a full-width slash, so author A and source B show as
            // A／B.
            this.txtAuthor.Text = string.Format("{0}／{1}", this.article.author, this.article.source);
            // The HTML body is loaded from the article.content string with a null base URL.
            this.wbContent.LoadDataWithBaseURL(null, this.article.content, "text/html", "UTF-8", null);
            // The localized Article_List_SubTitle pattern receives the date formatted as
            // yyyy/MM/dd in slot 0 and the view count in slot 1.
            this.txtTime.Text = string.Format(ApplicationCore.instance.lang("Article_List_SubTitle"), AppCore.format(this.article.date_time,"yyyy/MM/dd"), this.views );
            // The initial like icon and label mirror article.favorite; the like handler keeps them
            // in step afterwards.
            if (article.favorite)
            {
                btnLike.SetBackgroundResource(Resource.Drawable.article_like_filled);
                txtLike.Text = ApplicationCore.instance.lang("Liked");
            }
            else
            {
                btnLike.SetBackgroundResource(Resource.Drawable.article_like);
                txtLike.Text = ApplicationCore.instance.lang("Like");
            }
            
            // The default image is shown first, and ImageDownloader then loads article.img into
            // the same banner.
            ImageLoader.loadResources(this,this.imgBanner, Resource.Drawable.default_image);
            new ImageDownloader(this.imgBanner).Execute(this.article.img);
        }

        private void showPopupMenu()
        {
            // The menu is anchored to the Share button, and its two item titles are replaced with
            // localized text after inflation.
            var popupMenu = new PopupMenu(this, this.btnShare);
            popupMenu.MenuInflater.Inflate(Resource.Menu.article_menu, popupMenu.Menu);
            var menu = popupMenu.Menu;
            menu.FindItem(Resource.Id.action_share_other_service).SetTitle(ApplicationCore.instance.lang("ShareOther"));
            menu.FindItem(Resource.Id.action_share_to_other_app).SetTitle(ApplicationCore.instance.lang("ShareOtherApp"));

            popupMenu.MenuItemClick += (object sender, PopupMenu.MenuItemClickEventArgs e) =>
            {
                // The menu can be opened before the article arrives, in which case a tap does
                // nothing.
                if (this.article == null)
                {
                    return;
                }
                switch (e.Item.ItemId)
                {
                    case Resource.Id.action_share_other_service:
                        var activityIntent = new Intent(this, typeof(ArticleShareOtherActivity));
                        activityIntent.PutExtra(ARTICLE_ID, this.article.id);
                        activityIntent.PutExtra("ArticleTitle", this.article.title);
                        activityIntent.PutExtra("ArticleImg", this.article.img);
                        activityIntent.PutExtra("ArticleUrl", this.article.url);
                        // OnActivityResult later reads the selected users and comment from the
                        // intent this activity returns.
                        this.StartActivityForResult(activityIntent, 1);
                        break;
                    case Resource.Id.action_share_to_other_app:
                        this.ShareTo(this.article, "");
                        break;
                }
            };

            popupMenu.Show();
        }

        private void ShareTo(Article article, string chooserTitle)
        {
            // This base intent is used to query matching apps in getShareApps and is disposed
            // before the chooser opens; the shared text travels in each per-app intent instead.
            Intent sharingIntent = new Intent(Intent.ActionSend);
            sharingIntent.SetType("text/plain");
            sharingIntent.PutExtra(Android.Content.Intent.ExtraSubject, article.title);

            Uri uri = null;
            string url = string.Empty;
            if (Uri.TryCreate(article.url, UriKind.Absolute, out uri))
            {
                url = article.url;
            }
            else
            {
                url = string.Format("galratro://article?id={0}&article_origin={1}", article.id,this.articleOrigin);
            }
            
            IParcelable[] intentArray = this.getShareApps(sharingIntent, url);
            sharingIntent.Dispose();

            // The first filtered intent becomes the chooser's target and the full array is also
            // offered as initial intents, so this indexing expects at least one app to remain
            // after filtering.
            Intent chooserIntent = Intent.CreateChooser((Intent)intentArray[0], chooserTitle);
            chooserIntent.PutExtra(Intent.ExtraInitialIntents, intentArray);

            this.StartActivity(chooserIntent);
        }

        /// <summary>
        /// Lists every activity that handles the plain-text send intent, skipping any whose package
        /// name contains facebook. Each remaining one is wrapped in a LabeledIntent aimed at that
        /// exact component, with shareText as EXTRA_TEXT and the app's label and icon kept for the
        /// chooser.
        /// </summary>
        private IParcelable[] getShareApps(Intent sharingIntent, string shareText)
        {
            var availableApps = PackageManager.QueryIntentActivities(sharingIntent, 0);

            List<IParcelable> filterActivity = new List<IParcelable>();

            foreach (var activity in availableApps)
            {
                string packageName = activity.ActivityInfo.PackageName;
                if (!packageName.Contains("facebook"))
                {
                    Intent intent = new Intent(Android.Content.Intent.ActionSend);
                    intent.SetComponent(new ComponentName(packageName, activity.ActivityInfo.Name));
                    intent.SetAction(Android.Content.Intent.ActionSend);
                    intent.SetType("text/plain");
                    intent.PutExtra(Android.Content.Intent.ExtraText, shareText);
                    filterActivity.Add(new Android.Content.PM.LabeledIntent(intent, packageName, activity.LoadLabel(PackageManager), activity.Icon));
                }
            }
            return filterActivity.ToArray();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok result proceeds; its extras carry the hids of the checked users and the
            // comment entered in ArticleShareOtherActivity.
            if (resultCode == Result.Ok)
            {
                var extras = data.Extras;
                var hids = extras.GetStringArray("checkUsers");
                var comment = extras.GetString("ShareComment");
                var checkUsers = new List<galratro.domain.User>();
                // Each hid is matched to the first user with that Hid in
                // ApplicationCore.instance.RelatedUsers.
                foreach (var hid in hids)
                {
                    var user = ApplicationCore.instance.RelatedUsers.Where(p => p.Hid.Equals(hid)).First();
                    checkUsers.Add(user);
                }

                // An empty selection shows no toast and sends no share request.
                if (checkUsers.Count > 0)
                {
                    this.showToast(ApplicationCore.instance.lang("SHARING"));
                    // Uses articleId from the intent rather than article.id, so this call does not
                    // depend on the article having loaded.
                    this.model.share(this.articleId, this.articleOrigin, checkUsers, comment, new AppResultHandler
                    {
                        Success = (result) =>
                        {
                            this.showToast(ApplicationCore.instance.lang("SHARE_SUCCESS"));

                        },
                        Fail = (ex) =>
                        {
                            this.showToast(ApplicationCore.instance.lang("SHARE_FAIL"));
                        }
                    });
                }
                
            }
        }

        /// <summary>
        /// Builds a short toast from the item_custom_toast layout, centered on screen; posting it
        /// to the UI thread lets the share callbacks call this from any thread.
        /// </summary>
        private void showToast(string message)
        {
            this.RunOnUiThread(() =>
            {
                var layout = LayoutInflater.Inflate(Resource.Layout.item_custom_toast, null);
                var txt = layout.FindViewById<TextView>(Resource.Id.txtToast);
                txt.Text = message;
                var toast = new Toast(this);
                toast.SetGravity(GravityFlags.Center, 0, 0);
                toast.View = layout;
                toast.Duration = ToastLength.Short;
                toast.Show();
            });
        }
    }

}
