/*
 * Keeps a paged article list for one category and refreshes it whenever the category changes.
 * Setting Category or calling reload clears the list, resets to page 1, cancels any request in
 * flight and starts more(). more() asks the application core for the current page. Its success
 * callback appends the results, moves to the next page and raises ArticleListUpdated. A loading
 * flag, guarded by a lock on the Articles list, allows only one request at a time.
 */
using System;
using System.Threading;

using galratro.domain;

namespace galratro.application
{
    public class ArticleHomeViewModel : ViewModelBase
    {
        public ArticleHomeViewModel(AppCore core)
            : base(core)
        {
            Articles = new System.Collections.Generic.List<Article>();
        }

        /// <summary>
        /// Cancels a pending request before releasing the token source. Articles is set to null, so
        /// reload or more must not be called after disposal.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (cancelTokenSource != null)
            {
                if (cancelToken.CanBeCanceled)
                    cancelTokenSource.Cancel();
                cancelTokenSource.Dispose();
                cancelTokenSource = null;
            }

            if (Articles != null)
            {
                Articles.Clear();
                Articles = null;
            }
        }

        public System.Collections.Generic.IList<Article> Articles
        {
            get;
            private set;
        }

        private int pageIndex = 1;
        private string category = string.Empty;

        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                // Assigning the same value again is ignored, so no needless reload starts.
                if (category == value)
                {
                    return;
                }

                category = value;
                reload();
            }
        }

        public string PageName
        {
            get
            {
                return "知識圈";
            }
        }

        public event EventHandler ArticleListUpdated;

        private bool loading;

        private CancellationTokenSource cancelTokenSource;

        private CancellationToken cancelToken;

        /// <summary>
        /// Clearing and resetting pageIndex before more() makes the next request fetch page 1 into
        /// an empty list.
        /// </summary>
        public void reload()
        {
            Articles.Clear();
            pageIndex = 1;

            // A default CancellationToken has CanBeCanceled false, so the first reload skips this
            // until more() has created a source.
            if (cancelToken.CanBeCanceled)
            {
                cancelTokenSource.Cancel();
            }

            // Loading is reset so that the more() call below is not blocked by a request that was
            // just cancelled.
            lock (Articles)
            {
                loading = false;
            }

            more();
        }

        public void more()
        {
            // Optimized lock to prevent platform resource expensive wasting
            lock (Articles)
            {
                // A second call while a page is loading is dropped.
                if (loading)
                {
                    return;
                }

                loading = true;
            }
            // Each request gets a new source, which reload cancels through the cancelToken field.
            cancelTokenSource = new CancellationTokenSource();
            cancelToken = cancelTokenSource.Token;

            ApplicationCore.articles(category, null, pageIndex, cancelToken, new AppResultHandler
            {
                Success = result =>
                {
                    System.Collections.Generic.IList<Article> resultArticles = result as System.Collections.Generic.IList<Article>;
                    foreach (Article article in resultArticles)
                    {
                        Articles.Add(article);
                    }
                    // pageIndex advances only when the page held articles, so an empty page is
                    // requested again on the next more().
                    if (resultArticles.Count != 0)
                    {
                        pageIndex++;
                    }
                    lock (Articles)
                    {
                        loading = false;
                        on(ArticleListUpdated);
                    }
                },
                Fail = e =>
                {
                    // On failure loading is reset so more() can retry, and the error goes to
                    // triggerException.
                    lock (Articles)
                    {
                        loading = false;
                    }
                    triggerException(e);
                }
            });
        }
    }
}
