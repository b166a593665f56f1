/*
 * Shows the user's favorite articles in a vertical RecyclerView, filtered by one of four category
 * tabs. The view model owns the article list; whenever it raises ArticleListUpdated, the activity
 * copies model.Articles into its own data list on the UI thread and tells the adapter to redraw.
 * Tapping a tab sets model.Category and restyles the tabs, while tapping a row opens
 * ArticleActivity for that article. List updates are applied only once OnCreate has built the
 * adapter, which the update handler checks.
 */
namespace galratro.droid
{
    using System;
    using System.Collections.Generic;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using galratro.application;
    using galratro.domain;

    [Activity(Label = "ArticleFavoritesActivity")]
    public class ArticleFavoritesActivity : ActivityBase
    {
        

		/// <summary>
		/// Holds the favorites list and the current category; its ArticleListUpdated event drives
		/// every refresh of the list.
		/// </summary>
		ArticleFavoritesViewModel model;

        Button btnDiabetes;
        Button btnHypertension;
        Button btnIHD;
        Button btnOther;
        ImageButton btnBack;
        Android.Support.V7.Widget.RecyclerView lvArticles;

        ArticleFavoritesAdapter adapter;
        /// <summary>
        /// Backing list shared with the adapter by reference, so it is refilled in place rather
        /// than replaced.
        /// </summary>
        List<Article> data;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.articlesFavoritesLayout);

            var inflater = LayoutInflater;

            model = new ArticleFavoritesViewModel(ApplicationCore.instance);
			model.ArticleListUpdated += (b, d) =>
			{
				// The handler is attached before the adapter and data are created further down, so
				// an update arriving in that window is dropped here.
				if (adapter == null)
				{
					return;
				}
				RunOnUiThread(() =>
				{
					// Clearing and refilling keeps the same list object the adapter holds;
					// NotifyDataSetChanged then redraws every row.
					data.Clear();
					data.AddRange(model.Articles);
					adapter.NotifyDataSetChanged();
                    updateView();
				});
			};

            data = new List<Article>();

            FindViewById<TextView>(Resource.Id.txtTitle).Text = ApplicationCore.instance.lang("Favorites");

            lvArticles = FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.lvArticles);
            btnDiabetes = FindViewById<Button>(Resource.Id.btnDiabetes);
            btnHypertension = FindViewById<Button>(Resource.Id.btnHypertension);
            btnIHD = FindViewById<Button>(Resource.Id.btnIHD);
            btnOther = FindViewById<Button>(Resource.Id.btnOther);
            btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);

            btnDiabetes.Text = ApplicationCore.instance.lang("Diabetes");
            btnDiabetes.Click += OnClick;
            btnHypertension.Text = ApplicationCore.instance.lang("Hypertension");
            btnHypertension.Click += OnClick;
            btnIHD.Text = ApplicationCore.instance.lang("IHD");
            btnIHD.Click += OnClick;
            btnOther.Text = ApplicationCore.instance.lang("Other");
            btnOther.Click += OnClick;
            btnBack.Click += OnClick;

            adapter = new ArticleFavoritesAdapter(this, data);
            Android.Support.V7.Widget.LinearLayoutManager manager = 
                new Android.Support.V7.Widget.LinearLayoutManager(this);
            manager.Orientation = Android.Support.V7.Widget.LinearLayoutManager.Vertical;
            lvArticles.SetLayoutManager(manager);
            lvArticles.SetAdapter(adapter);


            adapter.ItemClick += onItemClick;

            // Starts on the DM tab; updateView then styles that tab as selected and the others as
            // unselected.
            model.Category = "DM";
            updateView();
        }

        void onItemClick(object sender, int e)
        {
            RunOnUiThread(() =>
            {
                // e is the tapped row's position in data; that article's id and origin go to
                // ArticleActivity as the ArticleId and article_origin extras.
                string id = data[e].id;
                string origin = data[e].article_origin;
                Intent intent = new Intent(this, typeof(ArticleActivity));
                intent.PutExtra("ArticleId", id);
                intent.PutExtra("article_origin", origin);
                StartActivity(intent);
            });

        }

        protected override void OnResume()
        {
            base.OnResume();
            // Reports the model's page name to both analytics services each time the activity
            // returns to the foreground.
            GAService.GetInstance().TrackAppPage(model.PageName);
            Helpers.FAService.GetInstance().TrackAppPage(this, model.PageName, Class.ToString());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaches the row-click handler from the adapter when the activity is torn down.
            adapter.ItemClick -= onItemClick;
        }



        /// <summary>
        /// Shared click handler for the four category tabs and the back button, matched by
        /// reference against the stored fields; the back button closes the activity.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            if (sender == btnDiabetes)
            {
                model.Category = "DM";
                updateView();
            }

            if (sender == btnHypertension)
            {
                model.Category = "HTN";
                updateView();

            }

            if (sender == btnIHD)
            {
                model.Category = "IHD";
                updateView();
            }

            if (sender == btnOther)
            {
                model.Category = "OTHER";
                updateView();
            }

            if (sender == btnBack)
            {
                Finish();
            }
        }

        /// <summary>
        /// Only restyles the tabs to match model.Category; a value other than the four known codes
        /// matches no case and leaves the styles as they were.
        /// </summary>
        void updateView()
        {
            var core = ApplicationCore.instance;
            switch (model.Category)
            {
                case "DM":
                    active(btnDiabetes);
                    deactive(btnHypertension);
                    deactive(btnIHD);
                    deactive(btnOther);
                    break;
                case "HTN":
                    deactive(btnDiabetes);
                    active(btnHypertension);
                    deactive(btnIHD);
                    deactive(btnOther);
                    break;
                case "IHD":
                    deactive(btnDiabetes);
                    deactive(btnHypertension);
                    active(btnIHD);
                    deactive(btnOther);
                    break;
                case "OTHER":
                    deactive(btnDiabetes);
                    deactive(btnHypertension);
                    deactive(btnIHD);
                    active(btnOther);
                    break;
            }
        }

        /// <summary>
        /// Selected-tab look: the enabled filled background with light black text, while deactive
        /// gives the disabled background with black text.
        /// </summary>
        void active(Button button)
        {
            button.SetBackgroundResource(Resource.Drawable.Button_filed_enable);
            button.SetTextColor(Resources.GetColor(Resource.Color.lightblack));
        }

        void deactive(Button button)
        {
            button.SetBackgroundResource(Resource.Drawable.Button_filed_disable);
            button.SetTextColor(Resources.GetColor(Resource.Color.Black));
        }
    }
}
