/*
 * Shows the article tab: four category tabs (DM, HTN, IHD, OTHER), a favorites link and a
 * RecyclerView of articles from ArticleHomeViewModel. The chosen category is mirrored into
 * ApplicationCore.ArticleKind, so a recreated fragment starts on the last tab, or on "DM" when
 * none is stored. OnStart, tab clicks and ArticleListUpdated all go through updateView. It refills
 * the shared data list from model.Articles on the UI thread and restyles the tabs and the banner
 * header. Reaching the bottom of the list asks the model for more.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Media;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// 文章列表
	/// </summary>
    public class ArticleHomeFragment : Android.Support.V4.App.Fragment
    {
		private AppCore core;
		private List<Article> data;
		private ArticleHomeViewModel model;
		private ArticleRecyclerAdapter adapter;
		private string coreArticleKind;
		private View view;
		private View header;

		#region layout
		private Button btnDiabetes;
		private Button btnHypertension;
		private Button btnIHD;
		private Button btnOther;
		private TextView lblFragmentTitle;
        private TextView btnFavorites;

        private TextView lblHeaderContent;
		private TextView lblHeaderTitle;
		private ImageView imgHeader;
        #endregion

        private RecyclerView lvArticles;

		/// <summary>
		/// Calls model.more whenever a scroll state change finds the list unable to scroll further
		/// down (direction 1 is downward). At the bottom it can fire several times, once for each
		/// state change such as settling and then idle after a fling.
		/// </summary>
		class RecyclerScrollListener : RecyclerView.OnScrollListener
		{
			ArticleHomeViewModel _model;

			public RecyclerScrollListener(ArticleHomeViewModel model)
			{
				_model = model;
			}

			public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
			{
				base.OnScrollStateChanged(recyclerView, newState);
				if (!recyclerView.CanScrollVertically(1))
				{
					_model.more();

					System.GC.Collect();
				}
			}
			public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
			{
				base.OnScrolled(recyclerView, dx, dy);
			}
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			core = ApplicationCore.instance;
			data = new List<Article>();
			model = new ArticleHomeViewModel(ApplicationCore.instance);
			coreArticleKind = ((ApplicationCore)core).ArticleKind;
			// Example: with ArticleKind null or empty the fragment opens on "DM"; with "IHD"
			// stored it opens on the IHD tab.
			model.Category = string.IsNullOrEmpty(coreArticleKind) ? "DM" : coreArticleKind;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.fragment_article, container, false);

			#region initial Fragment view
			lblFragmentTitle = view.FindViewById<TextView>(Resource.Id.lblFragmentTitle);
			btnFavorites = view.FindViewById<TextView>(Resource.Id.btnFavorites);
			btnDiabetes = view.FindViewById<Button>(Resource.Id.btnDiabetes);
			btnHypertension = view.FindViewById<Button>(Resource.Id.btnHypertension);
			btnIHD = view.FindViewById<Button>(Resource.Id.btnIHD);
			btnOther = view.FindViewById<Button>(Resource.Id.btnOther);
			lvArticles = view.FindViewById<RecyclerView>(Resource.Id.lvArticles);
			#endregion

			#region header view
			// The header has no parent layout. It reaches the list only through
			// adapter.setHeaderView in updateView, and the OTHER category removes it again.
			header = inflater.Inflate(Resource.Layout.view_article_common_header, null);
			lblHeaderTitle = header.FindViewById<TextView>(Resource.Id.lblHeaderTitle);
			lblHeaderContent = header.FindViewById<TextView>(Resource.Id.lblHeaderContent);
			imgHeader = header.FindViewById<ImageView>(Resource.Id.imgHeader);
			#endregion

			#region trans text
			lblFragmentTitle.Text = core.lang("Article");
			btnFavorites.Text = core.lang("Favorites");
			btnDiabetes.Text = core.lang("Diabetes");
			btnHypertension.Text = core.lang("Hypertension");
			btnIHD.Text = core.lang("IHD");
			btnOther.Text = core.lang("Other");

			lblHeaderTitle.Text = core.lang("Article_Newbie");
			#endregion

			#region 註冊事件
			btnFavorites.Click += OnClick;
			btnDiabetes.Click += OnClick;
			btnHypertension.Click += OnClick;
			btnIHD.Click += OnClick;
			btnOther.Click += OnClick;
			#endregion

			#region initial listview
			var lstMgr = new LinearLayoutManager(Activity) { Orientation = LinearLayoutManager.Vertical };
			lvArticles.SetLayoutManager(lstMgr); 
			lvArticles.AddOnScrollListener(new RecyclerScrollListener(model));
			// The adapter gets the same data list object that updateView clears and refills, so
			// new articles reach it through NotifyDataSetChanged without building a new adapter.
			adapter = new ArticleRecyclerAdapter(Activity, data);
			adapter.ItemClick += OnItemClick;
			lvArticles.SetAdapter(adapter);
			header.Click += OnClick;
			#endregion

			return view;
		}

		public override void OnStart()
		{
			base.OnStart();

			// The handler is added in OnStart and removed in OnStop, so model updates refresh the
			// view only while the fragment is started. The direct updateView call covers changes
			// made while it was stopped.
			model.ArticleListUpdated += OnArticleListUpdated;
			updateView();
		}
		public override void OnResume()
		{
			base.OnResume();

			GAService.GetInstance().TrackAppPage(model.PageName);
             galratro.droid.Helpers.FAService.GetInstance().TrackAppPage(Activity, model.PageName, this.Class.ToString());
			// Restores a non-default tab by simulating a click, which runs OnClick and then
			// updateView again. "DM" needs no click because updateView in OnStart already styled
			// it. Example: Category "HTN" leads to btnHypertension.PerformClick(), which sets
			// ArticleKind and Category to "HTN" again and refreshes the list.
			switch (model.Category)
			{
				default:
                break;
				case "HTN":
					btnHypertension.PerformClick();
				break;
                case "IHD":
					btnIHD.PerformClick();
                break;
				case "OTHER":
				btnOther.PerformClick();
				break;
			}
		}

		public override void OnStop()
		{
			base.OnStop();

			model.ArticleListUpdated -= OnArticleListUpdated;
		}

		public override void OnDestroyView()
		{
			// Releases only this view's widgets, unhooking OnClick before each Dispose. The model
			// and the data list stay until OnDestroy, so a view created again by OnCreateView
			// reuses them.
			base.OnDestroyView();

			#region widget release
			if (imgHeader != null)
			{
				imgHeader.Dispose();
				imgHeader = null;
			}
			if (lblHeaderContent != null)
			{
				lblHeaderContent.Dispose();
				lblHeaderContent = null;
			}
			if (lblHeaderTitle != null)
			{
				lblHeaderTitle.Dispose();
				lblHeaderTitle = null;
			}
			if (header != null)
			{
				header.Click -= OnClick;
				header.Dispose();
				header = null;
			}
			if (lvArticles != null)
			{
				lvArticles.Dispose();
				lvArticles = null;
			}
			if (btnOther != null)
			{
				btnOther.Click -= OnClick;
				btnOther.Dispose();
				btnOther = null;
			}
			if (btnIHD != null)
			{
				btnIHD.Click -= OnClick;
				btnIHD.Dispose();
				btnIHD = null;
			}
			if (btnHypertension != null)
			{
				btnHypertension.Click -= OnClick;
				btnHypertension.Dispose();
				btnHypertension = null;
			}
			if (btnDiabetes != null)
			{
				btnDiabetes.Click -= OnClick;
				btnDiabetes.Dispose();
				btnDiabetes = null;
			}
			if (btnFavorites != null)
			{
				btnFavorites.Click -= OnClick;
				btnFavorites.Dispose();
				btnFavorites = null;
			}
			if (lblFragmentTitle != null)
			{
				lblFragmentTitle.Dispose();
				lblFragmentTitle = null;
			}
			if (view != null)
			{
				view.Dispose();
				view = null;
			}
			#endregion
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			#region release memory
			// ItemClick is detached before Dispose so the adapter's event no longer holds a
			// delegate to this fragment.
			if (model != null)
			{
				model.Dispose();
				model = null;
			}
			if (adapter != null)
			{
				adapter.ItemClick -= OnItemClick;
				adapter.Dispose();
				adapter = null;
			}
			if (data != null)
			{
				data.Clear();
				data = null;
			}

			// 選項開啟時不會解構，core會被重複使用
				core = null;
			#endregion
		}

		#region Event
		private void OnArticleListUpdated(object sender, EventArgs e)
		{
			updateView();
		}

		/// <summary>
		/// Each branch compares sender by reference with the widget fields. A category tab stores
		/// its code in ArticleKind, read by the next OnCreate, and in model.Category, read by
		/// updateView and by the header's intent.
		/// </summary>
		private void OnClick(object sender, EventArgs e)
		{
			if (sender == btnDiabetes)
			{
				((ApplicationCore)core).ArticleKind = "DM";
				model.Category = "DM";
				updateView();
			}
			if (sender == btnHypertension)
			{
				((ApplicationCore)core).ArticleKind = "HTN";
				model.Category = "HTN";
				updateView();
			}
            if (sender == btnIHD)
            {
				((ApplicationCore)core).ArticleKind = "IHD";
				model.Category = "IHD";
				updateView();
            }
			if (sender == btnOther)
			{
				((ApplicationCore)core).ArticleKind = "OTHER";
				model.Category = "OTHER";
				updateView();
			}
			if (sender == btnFavorites)
			{
				Activity.StartActivity(typeof(ArticleFavoritesActivity));
			}
			if (sender == header)
			{
				// Opens the category screen for the current Category, passed in the "CATEGORY"
				// extra.
				var intent = new Intent(Activity, typeof(ArticleCategoryActivity));
				intent.PutExtra("CATEGORY", model.Category);
				Activity.StartActivity(intent);
			}
		}

		private void OnItemClick(object sender, int position)
		{
			// position indexes data directly. The views count is raised on the article object held
			// in the list before it is sent, so the list's copy carries the new count as well.
			var article = data[position];
			article.views++;
			string id = article.id;
			string article_origin = article.article_origin;

			var intent = new Intent(Activity, typeof(ArticleActivity));
			intent.PutExtra("ArticleId", id);
			intent.PutExtra("article_origin", article_origin);
			intent.PutExtra("views", article.views);
			Activity.StartActivity(intent);
		}


		#endregion

		private void updateView()
		{
			// The work is posted to the UI thread so callers on other threads can use this method.
			// The adapter and lvArticles checks end the action early when OnDestroyView or
			// OnDestroy has already cleared those fields.
			Activity.RunOnUiThread(() =>
			{
				data.Clear();
				data.AddRange(model.Articles);

				if (adapter == null)
					return;
				if (lvArticles == null)
					return;

				// DM, HTN and IHD set the banner text and image and attach the header, while OTHER
				// removes it. Any other code leaves the tabs and header as they are and only
				// refreshes the list.
				switch (model.Category)
				{
					case "DM":
						lblHeaderContent.Text = core.lang("Article_Newbie_Diabetes");
						imgHeader.SetImageResource(Resource.Drawable.banner_diabetes);
						adapter.setHeaderView(header);
						active(btnDiabetes);
						deactive(btnHypertension);
						deactive(btnIHD);
						deactive(btnOther);
						break;
					case "HTN":
						lblHeaderContent.Text = core.lang("Article_Newbie_Hypertension");
						imgHeader.SetImageResource(Resource.Drawable.banner_hypertension);
						adapter.setHeaderView(header);
						deactive(btnDiabetes);
						active(btnHypertension);
						deactive(btnIHD);
						deactive(btnOther);
						break;
                    case "IHD":
						lblHeaderContent.Text = core.lang("Article_Newbie_IHD");
						imgHeader.SetImageResource(Resource.Drawable.banner_ihd);
						adapter.setHeaderView(header);
						deactive(btnDiabetes);
						deactive(btnHypertension);
						active(btnIHD);
						deactive(btnOther);
						break;
					case "OTHER":
						adapter.removeHeaderView();
						deactive(btnDiabetes);
						deactive(btnHypertension);
						deactive(btnIHD);
						active(btnOther);
						break;
				}

				adapter.NotifyDataSetChanged();
			});
		}

		/// <summary>
		/// Selected tab style: the article_tab_item_btn background with teal text. deactive uses
		/// article_tab_item_btn_f with dark gray text.
		/// </summary>
		private void active(Button button)
		{
			button.SetBackgroundResource(Resource.Drawable.article_tab_item_btn);
			button.SetTextColor(Resources.GetColor(Resource.Color.teal));
		}

		private void deactive(Button button)
		{
			button.SetBackgroundResource(Resource.Drawable.article_tab_item_btn_f);
			button.SetTextColor(Resources.GetColor(Resource.Color.dark_gray));
		}
    }
}
