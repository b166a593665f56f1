/*
 * Keeps a paged article list for a category and sub-category fixed at construction. more() asks
 * the application core for the current page, appends the results, advances the page and raises
 * ArticleListUpdated. A loading flag, guarded by a lock on Articles, drops calls made while a
 * request is pending.
 */
using System;
using System.Threading;

using galratro.domain;

namespace galratro.application
{
    public class ArticleListViewModel : ViewModelBase
    {

        public ArticleListViewModel(AppCore core, string category, string subCategory)
            : base(core)
        {
            Articles = new System.Collections.Generic.List<Article>();

            this.category = category;
            this.subCategory = subCategory;
        }


        public System.Collections.Generic.IList<Article> Articles
        {
            get;
            private set;
        }

        private int pageIndex = 1;

        private string category;

        private string subCategory;

        public event EventHandler ArticleListUpdated;

        private bool loading;

        private CancellationTokenSource cancelTokenSource;

        private CancellationToken cancelToken;

        public void more()
        {
            // Optimized lock to prevent platform resource expensive wasting
            lock (Articles)
            {
                // A call made while a page is still loading returns at once, without a request.
                if (loading)
                {
                    return;
                }

                loading = true;
            }
            // A new token source is created for each request; nothing in this class cancels it.
            cancelTokenSource = new CancellationTokenSource();
            cancelToken = cancelTokenSource.Token;

            ApplicationCore.articles(category, subCategory, pageIndex, cancelToken, new AppResultHandler
            {
                Success = result =>
                {
                    var resultArticles = result as System.Collections.Generic.IList<Article>;
                    foreach (var article in resultArticles)
                    {
                        Articles.Add(article);
                    }
                    // Unlike the home list, pageIndex advances even when the page comes back
                    // empty.
                    pageIndex++;
                    lock (Articles)
                    {
                        loading = false;
                        on(ArticleListUpdated);
                    }
                },
                Fail = e =>
                {
                    // On failure loading is reset and ArticleListUpdated is still raised, then the
                    // error goes to triggerException.
                    lock (Articles)
                    {
                        loading = false;
                        on(ArticleListUpdated);
                    }
                    triggerException(e);
                }
            });
        }
    }
}
