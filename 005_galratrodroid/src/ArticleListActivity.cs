/*
 * Shows the articles of one category and subcategory as a paged list. ArticleListViewModel owns
 * the loading: OnCreate calls more() once for the first page, and a scroll listener calls it again
 * whenever the list cannot scroll further down. Each ArticleListUpdated event replaces the
 * activity's data list with model.Articles on the UI thread and refreshes the adapter, which
 * shares that list. Tapping a row opens ArticleActivity with the article's id and origin.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V7.Widget;
using galratro.domain;
using galratro.application;
using System.Collections.Generic;

namespace galratro.droid
{
	[Activity (Label = "ArticleListActivity")]			
    public class ArticleListActivity : ActivityBase
    {
        public const string CATEGORY = "Category";
        public const string SUB_CATEGORY = "SubCategory";

        private ArticleListViewModel model;
        private RecyclerView lvArticles;
        private ArticleRecyclerAdapter adapter;

        private List<Article> data;

        private bool isLastItem;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var category = this.Intent.GetStringExtra(CATEGORY);
            var subCategory = this.Intent.GetStringExtra(SUB_CATEGORY);

            this.data = new List<Article>();
            this.model = new ArticleListViewModel(ApplicationCore.instance, category, subCategory);
            // The handler may still run after OnDestroy has nulled model, data and adapter, so the
            // posted action checks all three before copying.
            this.model.ArticleListUpdated += (sender, e) =>
            {
                if (!this.isLastItem)
                {
                    this.RunOnUiThread(() =>
                    {
                        if (this.model == null || this.data == null || this.adapter == null)
                        {
                            return;
                        }
                        this.data.Clear();
                        // The whole list is replaced with model.Articles each time rather than
                        // appended to.
                        this.data.AddRange(this.model.Articles);
                        this.adapter.NotifyDataSetChanged();
                    });
                }
            };

            this.SetContentView(Resource.Layout.activity_article_list);

            this.FindViewById<ImageButton>(Resource.Id.btnBack).Click += (object sender, EventArgs e) =>
            {
                this.Finish();
            };

            // The header text comes from the SubcategoryTitle extra set by
            // ArticleCategoryActivity.
            this.FindViewById<TextView>(Resource.Id.txtTitle).Text = this.Intent.GetStringExtra("SubcategoryTitle");

            this.lvArticles = this.FindViewById<RecyclerView>(Resource.Id.lvArticles);

            this.adapter = new ArticleRecyclerAdapter(this, this.data);

            var layoutManager = new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical };
            this.lvArticles.SetLayoutManager(layoutManager);
            this.lvArticles.SetAdapter(this.adapter);
            this.adapter.ItemClick += OnItemClick;
            this.lvArticles.AddOnScrollListener(new RecyclerScrollListener(this.model));

            // Requests the first page; later pages are requested by RecyclerScrollListener.
            this.model.more();
        }

        private void OnItemClick(object sender, int position)
        {
            string articleId = data[position].id;
            string articleOrigin = data[position].article_origin;
            var activityIntent = new Intent(this, typeof(ArticleActivity));
            activityIntent.PutExtra(ArticleActivity.ARTICLE_ID, articleId);
            activityIntent.PutExtra(ArticleActivity.ARTICLE_ORIGIN, articleOrigin);

            this.StartActivity(activityIntent);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribes before disposing, then nulls each field, which the update handler's
            // null checks rely on.
            if (this.adapter != null)
            {
                this.adapter.ItemClick -= OnItemClick;
                this.adapter.Dispose();
                this.adapter = null;
            }

            if (this.lvArticles != null)
            {
                this.lvArticles.Dispose();
                this.lvArticles = null;
            }

            if (this.data != null)
            {
                this.data.Clear();
                this.data = null;
            }

            if (this.model != null)
            {
                this.model = null;
            }
        }


        private class RecyclerScrollListener : RecyclerView.OnScrollListener
        {
            private ArticleListViewModel _model;
            public RecyclerScrollListener(ArticleListViewModel model)
            {
                this._model = model;
            }

            public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
                // CanScrollVertically(1) is false once the bottom of the list is reached, so a
                // scroll-state change there asks the model for another page.
                if (!recyclerView.CanScrollVertically(1))
                {

                    this._model.more();
                    GC.Collect();
                }
            }

            public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
                base.OnScrolled(recyclerView, dx, dy);
            }
        }
    }
    
}
