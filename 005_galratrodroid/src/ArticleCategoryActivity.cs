/*
 * Lists the subcategories of one article category and opens ArticleListActivity for the one
 * tapped. OnCreate sets the subtitle from the category code, binds a RecyclerView to the datas
 * list and asks ArticleBeginerGroundViewModel for the categories. The result dictionary is turned
 * into ID/title pairs and copied into that same list on the UI thread. The nested adapter holds a
 * reference to datas rather than a copy, so refilling it in place and calling NotifyDataSetChanged
 * is how the rows update. Row taps travel from the view holder to the adapter's ItemClick and then
 * to onItemClick, which reads the row's entry from datas.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using galratro.domain;
using galratro.application;
using System.Linq;
using Android.Support.V4.View;

namespace galratro.droid
{
	[Activity (Label = "ArticleCategoryActivity")]			
    public class ArticleCategoryActivity : ActivityBase
    {
        /// <summary>
        /// Intent extra key for the category code; the same code is forwarded to
        /// ArticleListActivity.
        /// </summary>
        public const string CATEGORY = "CATEGORY";
        private ArticleBeginerGroundViewModel model;
        private ArticleCategoryAdapter articleCategoryAdapter;
        private string category;

        private class ArticleCategory
        {
            public string ID { get; set; }
            public string Title { get; set; }
        }
        private List<ArticleCategory> datas;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.activity_article_category);

            category = this.Intent.GetStringExtra(CATEGORY);

            model = new ArticleBeginerGroundViewModel(ApplicationCore.instance);

            this.FindViewById<ImageButton>(Resource.Id.btnBack).Click += (object sender, EventArgs e) =>
            {
                this.Finish();
            };

            this.FindViewById<TextView>(Resource.Id.txtTitle).Text = ApplicationCore.instance.lang("Article_Newbie");

            var subTitle = this.FindViewById<TextView>(Resource.Id.txtSubTitle);
            // Only DM, HTN and IHD set a subtitle; any other code leaves the layout's own text in
            // place.
            if (category == "DM")
            {
                subTitle.Text = ApplicationCore.instance.lang("Diabetes_Doctor");
            }
            if (category == "HTN")
            {
                subTitle.Text = ApplicationCore.instance.lang("Hypertension_Doctor");
            }
            if (category == "IHD")
            {
                subTitle.Text = ApplicationCore.instance.lang("IHD_Doctor");
            }

            var articleCategoryListView = this.FindViewById<RecyclerView>(Resource.Id.articleCategoryListView);
            var layoutManager = new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical };
            datas = new List<ArticleCategory>();

            articleCategoryListView.SetLayoutManager(layoutManager);
            articleCategoryAdapter = new ArticleCategoryAdapter(this, datas);
            articleCategoryListView.SetAdapter(articleCategoryAdapter);
            articleCategoryAdapter.ItemClick += onItemClick;

            model.categories(category, new AppResultHandler
            {
                Success = (result) =>
                {
                    var data = (IDictionary<string, string>)result;
                    // Each dictionary key becomes the ID and its value the title, in the
                    // dictionary's enumeration order.
                    var categories = data.Select(p => new ArticleCategory { ID = p.Key, Title = p.Value }).ToList();
                    this.RunOnUiThread(() =>
                    {
                        // The list is cleared and refilled rather than replaced, because the
                        // adapter keeps the original list reference.
                        datas.Clear();
                        datas.AddRange(categories);
                        articleCategoryAdapter.NotifyDataSetChanged();
                    });
                },
                Fail = (e) =>
                {
                    showErrorMessage(e.Message);
                }
            });

        }

        /// <summary>
        /// e is the tapped row's position in datas. The category, subcategory ID and title go to
        /// the list screen, where the title becomes its header.
        /// </summary>
        private void onItemClick(object sender, int e)
        {
            var subcategory = datas[e].ID;
            var subcategoryTitle = datas[e].Title;

            var intent = new Intent(this, typeof(ArticleListActivity));
            intent.PutExtra(ArticleListActivity.CATEGORY, category);
            intent.PutExtra(ArticleListActivity.SUB_CATEGORY, subcategory);
            intent.PutExtra("SubcategoryTitle", subcategoryTitle);
            this.StartActivity(intent);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaches the handler so the adapter no longer calls into this finished activity.
            articleCategoryAdapter.ItemClick -= onItemClick;
        }

        private class ArticleCategoryAdapter : RecyclerView.Adapter
        {
            /// <summary>
            /// This counts binds over the adapter's life, not positions. The first seven
            /// OnBindViewHolder calls get article_category_0 to article_category_6 in that order,
            /// and later binds find no key and set no image.
            /// </summary>
            int imageIcon = 0;
            Dictionary<string, int> imgs = new Dictionary<string, int>()
            {
                { "0",Resource.Drawable.article_category_0},
                { "1",Resource.Drawable.article_category_1},
                { "2",Resource.Drawable.article_category_2},
                { "3",Resource.Drawable.article_category_3},
                { "4",Resource.Drawable.article_category_4},
                { "5",Resource.Drawable.article_category_5},
                { "6",Resource.Drawable.article_category_6},
            };

            Activity _context;
            IList<ArticleCategory> _datas;
            /// <summary>
            /// A public delegate field, raised with the row position by OnClick and checked for
            /// null first in case nobody has subscribed.
            /// </summary>
            public EventHandler<int> ItemClick;
            

            public ArticleCategoryAdapter(Activity context, List<ArticleCategory> datas)
            {
                this._context = context;
                this._datas = datas;
            }

            public override int ItemCount
            {
                get
                {
                    return this._datas.Count;
                }
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                // Each holder gets OnClick as its callback, so a click reaches ItemClick with a
                // position.
                return new ArticleCategroyItemHolder(_context.LayoutInflater.Inflate(Resource.Layout.item_article_category, parent, false), OnClick);
            }

            private void OnClick(int position)
            {
                if (ItemClick != null)
                {
                    ItemClick(this, position);
                }
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var data = _datas[position];
                var itemHolder = holder as ArticleCategroyItemHolder;

                itemHolder.lblArticleCategory.Text = data.Title;

                if (imgs.ContainsKey(imageIcon.ToString()))
                {
                    itemHolder.imgArticleCategory.SetBackgroundResource(imgs[imageIcon.ToString()]);
                }

                imageIcon++;
                
            }

            private class ArticleCategroyItemHolder : RecyclerView.ViewHolder
            {
                public Action<int> _listener;

                public TextView lblArticleCategory { get; private set; }
                public ImageView imgArticleCategory { get; private set; }

                public ArticleCategroyItemHolder(View view, Action<int> listener) : base(view)
                {
                    lblArticleCategory = view.FindViewById<TextView>(Resource.Id.lblArticleCategory);
                    imgArticleCategory = view.FindViewById<ImageView>(Resource.Id.imgArticleCategory);
                    _listener = listener;

                    view.Click += onItemClick;
                }

                private void onItemClick(object sender, EventArgs e)
                {
                    // LayoutPosition is the row's current position in the laid-out list, which
                    // onItemClick uses to index datas.
                    _listener(base.LayoutPosition);
                }
            }
        }
    }
}
